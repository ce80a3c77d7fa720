/*
 * Runs FrmMain against the real clipboard: each test starts the window, copies text, and pumps the
 * message loop so the window collects it, then checks the LvwMemos rows and the options the form
 * updates. Menu handlers open modal dialogs, so a Timer ticking on the UI thread finds the open
 * form and answers it. Each test keeps its state file in its own temporary folder, which Dispose
 * deletes. The assembly turns off parallel runs, since every test uses the one clipboard.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Memo.Tests
{
	public class FrmMainTests : IDisposable
	{
		private ClassOptions m_tOptions;
		private FrmMain m_tForm;
		private string m_sDir;

		public FrmMainTests()
		{
			m_sDir = Path.Combine(Path.GetTempPath(), "MemoTests" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(m_sDir);
			m_tOptions = new ClassOptions();
			m_tOptions.m_tFont = SystemFonts.MenuFont;
			m_tOptions.m_tEditorFont = SystemFonts.MenuFont;
			m_tOptions.m_sStateFile = Path.Combine(m_sDir, ClassOptions.MEMO_STATE_FILE);
			Clipboard.Clear();
		}

		public void Dispose()
		{
			if (m_tForm != null && !m_tForm.IsDisposed)
				m_tForm.Close();
			Directory.Delete(m_sDir, true);
		}

		private FrmMain Start(ClassInit tLanguage = null)
		{
			m_tForm = new FrmMain(m_tOptions.m_tFont, tLanguage ?? new ClassInit(false, "utf-8"), m_tOptions);
			m_tForm.Show();
			// The pump lets the shown window finish starting up before the first copy.
			TestUtil.Pump(100);
			return m_tForm;
		}

		private ListView List()
		{
			return TestUtil.Get<ListView>(m_tForm, "LvwMemos");
		}

		private string[] Texts()
		{
			string[] saTexts = new string[List().Items.Count];
			for (int i = 0; i < saTexts.Length; i++)
				saTexts[i] = List().Items[i].Text;
			return saTexts;
		}

		/// <summary>
		/// The 200 ms pump gives the window's message loop time to see the clipboard change and add
		/// the row.
		/// </summary>
		private void Copy(string sText)
		{
			Clipboard.SetText(sText);
			TestUtil.Pump(200);
		}

		private void Select(string sText)
		{
			List().SelectedItems.Clear();
			foreach (ListViewItem tItem in List().Items)
				tItem.Selected = tItem.Text == sText;
		}

		[Fact]
		public void CollectsClipboardTextUpToTheLimit()
		{
			// With a limit of 2, the third copy drops the oldest memo, leaving "two" and "three".
			m_tOptions.m_iMaximumEntries = 2;
			Start();

			Copy("one");
			Copy("two");
			Copy("three");

			Assert.Equal(new[] { "two", "three" }, Texts());
		}

		[Fact]
		public void CopyPutsTheMemoBackWithoutCollectingItAgain()
		{
			Start();
			Copy("one");
			Copy("two");

			Select("one");
			// The handler puts the memo back on the clipboard, and the pump lets that change
			// arrive; the list still has two rows, so the form's own copy is not collected again.
			TestUtil.Call(m_tForm, "MenCopy_Click", null, EventArgs.Empty);
			TestUtil.Pump(200);

			Assert.Equal("one", Clipboard.GetText());
			Assert.Equal(new[] { "one", "two" }, Texts());
		}
	
		[Fact]
		public void AMemoOfSeveralLinesShowsOnOneLineAndCopiesBackWhole()
		{
			Start();
			Copy("one\r\ntwo");
			Copy("three");
			// A row shows the line break as a space, while the copy keeps the CR LF.
			Assert.Equal(new[] { "one two", "three" }, Texts());

			Select("one two");
			TestUtil.Call(m_tForm, "MenCopy_Click", null, EventArgs.Empty);

			Assert.Equal("one\r\ntwo", Clipboard.GetText());
		}

		[Fact]
		public void ANewMemoIsScrolledIntoViewWithScrollToLast()
		{
			// A 150-pixel-high window shows only a few rows, so after 20 copies the last row is
			// within the client area only if the list scrolled to it.
			m_tOptions.m_tWindowPos = new ClassOptions.ClassFormPosition(0, 0, 400, 150, false);
			Start();
			string[] saTexts = new string[20];
			for (int i = 0; i < saTexts.Length; i++)
			{
				saTexts[i] = "memo " + i;
				Copy(saTexts[i]);
			}

			// Unsorted, the list keeps the order of collecting.
			Assert.Equal(saTexts, Texts());
			Rectangle tBounds = List().Items[19].Bounds;
			Assert.True(tBounds.Top >= 0 && tBounds.Bottom <= List().ClientSize.Height, tBounds.ToString());
		}

		[Fact]
		public void AlwaysOnTopKeepsTheWindowTopmost()
		{
			m_tOptions.m_bAlwaysOnTop = true;
			Start();

			Assert.True(m_tForm.TopMost);
		}

		[Fact]
		public void InfoShowsTheVersionAndTheTranslators()
		{
			Start();
			string sVersion = null;
			string sFrenchLink = null;

			Timer tTimer = new Timer { Interval = 100 };
			tTimer.Tick += (s, e) =>
			{
				foreach (Form tOpen in Application.OpenForms)
				{
					if (tOpen is FrmInfo tInfo)
					{
						tTimer.Stop();
						sVersion = TestUtil.Get<Label>(tInfo, "LblVersion").Text;
						Panel tTranslations = TestUtil.Get<Panel>(tInfo, "PnlTranslations");
						// For each label in the panel, the link with the same Top is taken as its
						// partner, and its Tag holds the link target.
						foreach (Control tLanguage in tTranslations.Controls)
						{
							foreach (Control tLink in tTranslations.Controls)
							{
								if (tLanguage.Text == "French by:" && tLink is LinkLabel && tLink.Top == tLanguage.Top)
									sFrenchLink = (string)tLink.Tag;
							}
						}
						tInfo.Close();
						return;
					}
				}
			};
			tTimer.Start();
			TestUtil.Call(m_tForm, "MenInfo_Click", null, EventArgs.Empty);

			Assert.Equal(ClassOptions.MEMO_VERSION, sVersion);
			Assert.Equal("mailto:luc@mail.example", sFrenchLink);
		}

		[Fact]
		public void EditWritesTheEditorTextBackAndKeepsTheDate()
		{
			Start();
			Copy("one");
			// SubItems[1] is the date column, compared after the edit.
			string sDate = List().Items[0].SubItems[1].Text;
			Select("one");
			// A second passes, so a new date would differ.
			TestUtil.Pump(1100);

			Timer tTimer = new Timer { Interval = 100 };
			tTimer.Tick += (s, e) =>
			{
				foreach (Form tOpen in Application.OpenForms)
				{
					if (tOpen is FrmEditor tEditor)
					{
						tTimer.Stop();
						TestUtil.Get<TextBox>(tEditor, "EdtMain").Text = "edited";
						// Setting DialogResult on a modal form closes it, so the edit handler
						// continues as if OK were pressed and takes the new text.
						tEditor.DialogResult = DialogResult.OK;
						return;
					}
				}
			};
			tTimer.Start();
			TestUtil.Call(m_tForm, "MenEditEntry_Click", null, EventArgs.Empty);

			Assert.Equal(new[] { "edited" }, Texts());
			Assert.Equal(sDate, List().Items[0].SubItems[1].Text);
		}

		[Fact]
		public void DeleteRemovesTheSelectedMemo()
		{
			Start();
			Copy("one");
			Copy("two");

			Select("one");
			TestUtil.Call(m_tForm, "MenDelete_Click", null, EventArgs.Empty);

			Assert.Equal(new[] { "two" }, Texts());
		}

		[Fact]
		public void HeaderClickSortsAndTheSecondClickReverses()
		{
			Start();
			Copy("b");
			Copy("c");
			Copy("a");

			// The first click on column 0 sorts by text ascending and stores TextAscending in the
			// options; a second click on the same column reverses it.
			TestUtil.Call(m_tForm, "LvwMemos_ColumnClick", null, new ColumnClickEventArgs(0));
			Assert.Equal(new[] { "a", "b", "c" }, Texts());
			Assert.Equal(ClassOptions.CurrentSort.TextAscending, m_tOptions.m_tCurrentSort);

			TestUtil.Call(m_tForm, "LvwMemos_ColumnClick", null, new ColumnClickEventArgs(0));
			Assert.Equal(new[] { "c", "b", "a" }, Texts());
			Assert.Equal(ClassOptions.CurrentSort.TextDescending, m_tOptions.m_tCurrentSort);
		}

		[Fact]
		public void FindNextSelectsTheNextMatchingMemo()
		{
			Start();
			Copy("Apple");
			Copy("pear");
			Copy("pineapple");
			Assert.Equal(3, List().Items.Count);

			TestUtil.Call(m_tForm, "MenFind_Click", null, EventArgs.Empty);
			FrmFindReplace tFind = TestUtil.Get<FrmFindReplace>(m_tForm, "m_tFormFindReplace");
			// Matching ignores case and finds the text anywhere in a memo, so "APPLE" selects
			// "Apple" and then "pineapple", skipping "pear".
			tFind.SetFindText("APPLE");

			TestUtil.Call(tFind, "BtnFind_Click", null, EventArgs.Empty);
			Assert.Equal("Apple", List().SelectedItems[0].Text);
			TestUtil.Call(tFind, "BtnFindNext_Click", null, EventArgs.Empty);
			Assert.Equal("pineapple", List().SelectedItems[0].Text);
			tFind.Close();
		}

		[Fact]
		public void StoredMemosAreReadAtTheNextStart()
		{
			// With m_bStoreState on, closing the form writes the memos to m_sStateFile and the
			// next Start reads them; the CR LF, tab and backslash must come back unchanged.
			m_tOptions.m_bStoreState = true;
			Start();
			Copy("first\r\n\tsecond\\");
			m_tForm.Close();

			Start();

			Assert.Single(List().Items);
			Assert.Equal("first\r\n\tsecond\\", TestUtil.Get<ClassMemo>(m_tForm, "m_tMemo").GetEntry(0).Text);
		}

		[Fact]
		public void FormTextsComeFromTheLanguageFileNamedInTheList()
		{
			// Each LanguageName pairs with the LanguageFile after it. LoadLanguage appends the
			// file name directly to m_sHomeBase, so the base set below ends in a separator.
			File.WriteAllText(Path.Combine(m_sDir, ClassOptions.LANGUAGE_FILE),
				"LanguageDefault=\"English\"\r\nLanguageName=\"English\"\r\nLanguageFile=\"\"\r\n" +
				"LanguageName=\"German\"\r\nLanguageFile=\"Memo_German.ini\"\r\n");
			// A key is the form name, a dot and the control name.
			File.WriteAllText(Path.Combine(m_sDir, "Memo_German.ini"), "FrmMain.MenEdit=\"Bearbeiten\"\r\n");
			m_tOptions.m_sHomeBase = m_sDir + Path.DirectorySeparatorChar;
			m_tOptions.m_sLanguagesFile = Path.Combine(m_sDir, ClassOptions.LANGUAGE_FILE);
			m_tOptions.m_sLanguageName = "German";

			Start(Program.LoadLanguage(m_tOptions));

			Assert.Equal("Bearbeiten", TestUtil.Get<ToolStripMenuItem>(m_tForm, "MenEdit").Text);
			// LoadLanguage also writes the chosen file name back into the options.
			Assert.Equal("Memo_German.ini", m_tOptions.m_sLanguageFile);
		}
	}
}
