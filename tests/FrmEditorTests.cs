/*
 * Drives FrmEditor through private members reached with TestUtil: find and replace on the editor
 * text, Save As with a charset that cannot be used, and printing through the preview. Modal
 * dialogs are answered by a WinForms Timer; its Tick runs on the UI thread inside the dialog's
 * message loop, so it can read and close the dialog before the blocking call returns. Each test
 * gets a new editor and options from the constructor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Memo.Tests
{
	public class FrmEditorTests
	{
		private ClassOptions m_tOptions;
		private FrmEditor m_tEditor;

		public FrmEditorTests()
		{
			m_tOptions = new ClassOptions();
			m_tOptions.m_tEditorFont = SystemFonts.MenuFont;
			m_tEditor = new FrmEditor(SystemFonts.MenuFont, new ClassInit(false, "utf-8"), m_tOptions);
		}

		[Fact]
		public void FindReplaceWorksOnTheEditorTextAndCancelRestoresIt()
		{
			m_tEditor.SetText("One one ONE two one");
			m_tEditor.Show();
			TextBox tBox = TestUtil.Get<TextBox>(m_tEditor, "EdtMain");
			// With the caret at 0 and case ignored, "one" is found at 0 and then at 4. With case
			// sensitivity on, the next search skips "ONE" at 8 and lands at 16.
			tBox.Select(0, 0);
			TestUtil.Call(m_tEditor, "MenFind_Click", null, EventArgs.Empty);
			FrmFindReplace tFind = TestUtil.Get<FrmFindReplace>(m_tEditor, "m_tFormFindReplace");

			tFind.SetFindText("one");
			tFind.FindNext(false);
			Assert.Equal(0, tBox.SelectionStart);
			tFind.FindNext(false);
			Assert.Equal(4, tBox.SelectionStart);
			TestUtil.Get<CheckBox>(tFind, "ChkFindCaseSensitive").Checked = true;
			tFind.FindNext(false);
			Assert.Equal(16, tBox.SelectionStart);

			TestUtil.Get<ComboBox>(tFind, "CbbReplace").Text = "1";
			// Replace All stays case sensitive, so only the two lower-case "one"s become "1".
			TestUtil.Call(tFind, "BtnReplaceAll_Click", null, EventArgs.Empty);
			Assert.Equal("One 1 ONE two 1", tBox.Text);

			TestUtil.Get<CheckBox>(tFind, "ChkFindCaseSensitive").Checked = false;
			TestUtil.Get<CheckBox>(tFind, "ChkRegex").Checked = true;
			// As a regex with case ignored, "O.E" matches both "One" and "ONE".
			tFind.SetFindText("O.E");
			TestUtil.Get<ComboBox>(tFind, "CbbReplace").Text = "#";
			TestUtil.Call(tFind, "BtnReplaceAll_Click", null, EventArgs.Empty);
			Assert.Equal("# 1 # two 1", tBox.Text);
			// "1(" is not a valid pattern; Replace All must leave the text unchanged and let no
			// exception out of the handler.
			tFind.SetFindText("1(");
			TestUtil.Call(tFind, "BtnReplaceAll_Click", null, EventArgs.Empty);
			Assert.Equal("# 1 # two 1", tBox.Text);

			// Cancel restores the text from before the dialog opened, keeps the last search text
			// first in m_saFindBuffers, and clears the editor's field for the dialog.
			TestUtil.Call(tFind, "BtnCancel_Click", null, EventArgs.Empty);
			Assert.Equal("One one ONE two one", tBox.Text);
			Assert.Equal("O.E", m_tOptions.m_saFindBuffers[0]);
			Assert.Null(TestUtil.Get<FrmFindReplace>(m_tEditor, "m_tFormFindReplace"));
			m_tEditor.Close();
		}

		[Fact]
		public void SaveAsTellsOfAFailedSave()
		{
			string sFile = Path.Combine(Path.GetTempPath(), "MemoSave" + Guid.NewGuid().ToString("N") + ".txt");
			// No encoding matches this name, so the save must fail; the test expects a message box
			// that names the charset and no file on disk.
			m_tOptions.m_sCharset = "no-such-charset";
			m_tEditor.SetText("memo");
			BindingFlags tPrivate = BindingFlags.Instance | BindingFlags.NonPublic;
			string sMessage = null;

			Timer tTimer = new Timer { Interval = 100 };
			// Each tick first closes an open message box and keeps its text; otherwise it fills
			// the save dialog's file name box and clicks Save. The sMessage check stops a second
			// save attempt after the box closes. These are private fields of the framework's
			// dialog classes.
			tTimer.Tick += (s, e) =>
			{
				foreach (Form tOpen in Application.OpenForms)
				{
					if (tOpen.GetType().Name == "MessageBoxForm")
					{
						sMessage = TestUtil.Get<string>(tOpen, "msgbox_text");
						tOpen.Close();
						return;
					}
				}
				// The file dialog as a user fills it in and clicks Save.
				SaveFileDialog tDialog = TestUtil.Get<SaveFileDialog>(m_tEditor, "SvdSave");
				ComboBox tName = (ComboBox)typeof(FileDialog).GetField("fileNameComboBox", tPrivate).GetValue(tDialog);
				if (tName != null && tName.Visible && sMessage == null)
				{
					tName.Text = sFile;
					((Button)typeof(FileDialog).GetField("openSaveButton", tPrivate).GetValue(tDialog)).PerformClick();
				}
			};
			tTimer.Start();
			TestUtil.Call(m_tEditor, "MenSaveAs_Click", null, EventArgs.Empty);
			tTimer.Stop();

			Assert.Contains("no-such-charset", sMessage);
			Assert.False(File.Exists(sFile));
		}

		[Fact]
		public void PrintShowsAPreviewThatPagesAndPrintsEveryPage()
		{
			// The asserts expect 90 lines to make three pages, which holds only if a page fits
			// between 30 and 44 lines.
			string[] saLines = new string[90];
			for (int i = 0; i < saLines.Length; i++)
				saLines[i] = "line " + i;
			m_tEditor.SetText(string.Join("\r\n", saLines));
			List<string> slPages = new List<string>();
			List<bool> blMorePages = new List<bool>();
			bool bLabelFits = true;
			// 827 by 1169 hundredths of an inch is an A4 sheet; the same bounds are passed to
			// every PrintPage call.
			Bitmap tPage = new Bitmap(827, 1169);

			Timer tTimer = new Timer { Interval = 100 };
			tTimer.Tick += (s, e) =>
			{
				foreach (Form tOpen in Application.OpenForms)
				{
					if (tOpen is FrmPrintPreviewText tPreview)
					{
						tTimer.Stop();
						for (int i = 0; i < 3; i++)
						{
							Label tLabel = TestUtil.Get<Label>(tPreview, "LblPage");
							slPages.Add(tLabel.Text);
							// Each page label must fit its own width before Next moves on.
							bLabelFits &= tLabel.PreferredWidth <= tLabel.Width;
							TestUtil.Call(tPreview, "BtnNext_Click", null, EventArgs.Empty);
						}
						// BeginPrint is called first, as in a print run. Each PrintPage call then
						// draws one page on the shared bitmap and sets HasMorePages: true, true,
						// then false.
						TestUtil.Call(tPreview, "PdcPrint_BeginPrint", null, new PrintEventArgs());
						for (int i = 0; i < 3; i++)
						{
							Graphics tGraphics = Graphics.FromImage(tPage);
							tGraphics.Clear(Color.White);
							PrintPageEventArgs tArgs = new PrintPageEventArgs(tGraphics, Rectangle.Empty, new Rectangle(0, 0, 827, 1169), null);
							TestUtil.Call(tPreview, "PdcPrint_PrintPage", null, tArgs);
							blMorePages.Add(tArgs.HasMorePages);
						}
						tPreview.Close();
						return;
					}
				}
			};
			tTimer.Start();
			TestUtil.Call(m_tEditor, "MenPrint_Click", null, EventArgs.Empty);

			Assert.Equal(new[] { "Alternate Memo page - 1 / 3", "Alternate Memo page - 2 / 3", "Alternate Memo page - 3 / 3" }, slPages);
			Assert.True(bLabelFits);
			Assert.Equal(new[] { true, true, false }, blMorePages);
			bool bDrawn = false;
			// A dark pixel anywhere in column 413, half the page width, shows the last page drew
			// something there.
			for (int y = 0; y < tPage.Height; y++)
				bDrawn |= tPage.GetPixel(413, y).R < 128;
			Assert.True(bDrawn);
		}
	}
}
