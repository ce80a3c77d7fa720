/*
 * Polls the clipboard on a timer, adds each new text or image to a ClassMemo store, and shows that
 * store in a two-column list whose items carry their memo index in Tag. Each change to the store
 * is followed by FillList, which rebuilds every item and sorts it by the order kept in the
 * options, so list positions and memo indexes can differ. Copy, edit, delete and find therefore
 * reach a memo through the selected item's Tag. The options object carries the state shared by the
 * timer and the copy handler: the text and image hash the program put on the clipboard itself.
 * When state storing is on, memos are read from the state file in the constructor and written back
 * on closing.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;


namespace Memo
{
	/// <summary>
	/// Main window: collects what is copied to the clipboard into the memo list, and copies back,
	/// edits, deletes, sorts and finds the memos.
	/// </summary>
	public class FrmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Null while no find window is open; FormFindReplaceClosed clears it, so the next
		/// MenFind_Click builds a new window.
		/// </summary>
		private FrmFindReplace m_tFormFindReplace;

		private ClassInit m_tLanguage;
		private ClassOptions m_tOptions;
		private ClassMemo m_tMemo;

		/// <summary>
		/// The text last seen on the clipboard. A tick acts only when the text differs, so text
		/// that stays on the clipboard is added once and not on every tick.
		/// </summary>
		private string m_sLastClipboardText;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuStrip MenMain;
		private System.Windows.Forms.ToolStripMenuItem MenEdit;
		private System.Windows.Forms.ToolStripMenuItem MenCopy;
		private System.Windows.Forms.ToolStripMenuItem MenEditEntry;
		private System.Windows.Forms.ToolStripMenuItem MenDelete;
		private System.Windows.Forms.ToolStripSeparator MenEditLine01;
		private System.Windows.Forms.ToolStripMenuItem MenFind;
		private System.Windows.Forms.ToolStripMenuItem MenHelp;
		private System.Windows.Forms.ToolStripMenuItem MenInfo;
		private System.Windows.Forms.ListView LvwMemos;
		private System.Windows.Forms.ColumnHeader ColText;
		private System.Windows.Forms.ColumnHeader ColDate;
		private System.Windows.Forms.Timer TmrClipboard;

		public FrmMain(	Font tFont, ClassInit tLanguage, ClassOptions tOptions)
		{
			InitializeComponent();

			m_tLanguage = tLanguage;
			m_tOptions = tOptions;

			m_tOptions.m_tFormColors.AssignColorsToForm( this);

			this.Font = tFont;
			this.MenMain.Font = this.Font;
			this.Text = ClassOptions.MEMO_CAPTION;
			this.TopMost = m_tOptions.m_bAlwaysOnTop;

			SetLanguage();

			m_tMemo = new ClassMemo( m_tOptions.m_sCharsetInternal);
			m_tMemo.UseBase64Strings = m_tOptions.m_bBase64Strings;
			if (m_tOptions.m_bStoreState && File.Exists( m_tOptions.m_sStateFile))
			{
				m_tMemo.LoadFromFile( m_tOptions.m_sStateFile);
			}

			// Runs after loading, so the list opens showing the stored memos.
			FillList();
		}

		/// <summary>
		/// Rebuilds the list from the memos, each on one line; each item's Tag is its memo index.
		/// </summary>
		private void FillList()
		{
			LvwMemos.BeginUpdate();
			LvwMemos.Items.Clear();
			for (int i = 0; i < m_tMemo.GetItemCount(); i++)
			{
				ClassMemo.MemoEntry tEntry = m_tMemo.GetEntry( i);
				// "\r\n" is replaced first, so a Windows line break becomes one space rather than
				// two: "a\r\nb" shows as "a b".
				ListViewItem tItem = new ListViewItem( new string[] { tEntry.Text.Replace( "\r\n", " ").Replace( '\r', ' ').Replace( '\n', ' '), tEntry.Date});
				// The memo index read by GetSelectedIndex and FindNextEntry; ClassItemCompare also
				// uses it to keep equal texts in memo order.
				tItem.Tag = i;
				LvwMemos.Items.Add( tItem);
			}
			LvwMemos.EndUpdate();
			// Items are added in memo order, so the saved sort must be applied again after each
			// rebuild.
			ApplySort();
		}

		private void ApplySort()
		{
			ClassItemCompare tSorter = m_tOptions.GetListViewSorter( LvwMemos);

			// Relies on the enum order: values from DateAscending onward sort by the date column
			// 1, and the earlier ones by the text column 0.
			tSorter.SortColumn = (m_tOptions.m_tCurrentSort >= ClassOptions.CurrentSort.DateAscending) ? 1 : 0;
			if (m_tOptions.m_tCurrentSort == ClassOptions.CurrentSort.None)
				tSorter.Order = SortOrder.None;
			else if (m_tOptions.m_tCurrentSort == ClassOptions.CurrentSort.TextAscending || m_tOptions.m_tCurrentSort == ClassOptions.CurrentSort.DateAscending)
				tSorter.Order = SortOrder.Ascending;
			else
				tSorter.Order = SortOrder.Descending;
			LvwMemos.Sort();
		}

		/// <summary>
		/// The first click on a header sorts ascending by it, the next one descending.
		/// </summary>
		private void LvwMemos_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			ClassOptions.CurrentSort tAscending = (e.Column == 0) ? ClassOptions.CurrentSort.TextAscending : ClassOptions.CurrentSort.DateAscending;

			// Relies on each descending value following its ascending one. With TextAscending, a
			// click on column 0 gives TextDescending and a second click gives TextAscending again.
			// A click on column 1 during any text sort gives DateAscending.
			if (m_tOptions.m_tCurrentSort == tAscending)
				m_tOptions.m_tCurrentSort = tAscending + 1;
			else
				m_tOptions.m_tCurrentSort = tAscending;
			ApplySort();
		}

		/// <summary>
		/// Returns the memo index of the selected item, or -1.
		/// </summary>
		private int GetSelectedIndex()
		{
			if (LvwMemos.SelectedItems.Count == 0)
				return -1;
			// Tag, not the list position, because sorting reorders the items.
			return (int)LvwMemos.SelectedItems[0].Tag;
		}

		private string GetImageHash( Image tImage)
		{
			using (MemoryStream tStream = new MemoryStream())
			using (MD5 tMD5 = MD5.Create())
			{
				tImage.Save( tStream, ImageFormat.Png);
				// Hashes the PNG encoding, so two reads of the same picture compare equal as
				// strings even though each read yields a separate Image object.
				return BitConverter.ToString( tMD5.ComputeHash( tStream.ToArray()));
			}
		}

		/// <summary>
		/// Collects each change of the clipboard after the start. With IgnoreCopyActions, a text
		/// that this program copied itself (m_sClipboardText) is not collected again.
		/// </summary>
		private void TmrClipboard_Tick(object sender, EventArgs e)
		{
			bool bChanged = false;

			try
			{
				if (m_tOptions.m_tEntryTypes != ClassOptions.EntryTypes.ImagesOnly && Clipboard.ContainsText())
				{
					string sText = Clipboard.GetText();
					if (sText != m_sLastClipboardText)
					{
						// Updated before the ignore check, so text skipped as the program's own
						// copy is not reconsidered on later ticks.
						m_sLastClipboardText = sText;
						if (!(m_tOptions.m_bIgnoreCopyActions && sText == m_tOptions.m_sClipboardText))
							bChanged = m_tMemo.AddTextEntry( sText);
					}
				}

				if (m_tOptions.m_tEntryTypes != ClassOptions.EntryTypes.TextOnly && Clipboard.ContainsImage())
				{
					Image tImage = Clipboard.GetImage();
					string sHash = GetImageHash( tImage);
					// This hash is shared with MenCopy_Click. It stores the hash of an image it
					// copies back, and when the hashes match this tick treats the image as already
					// seen.
					if (sHash != m_tOptions.m_sClipboardImageHashString)
					{
						m_tOptions.m_sClipboardImageHashString = sHash;
						bChanged = m_tMemo.AddImageEntry( m_tOptions.m_sImageName, tImage, m_tOptions.m_sImageFormat);
					}
				}
			}
			catch (Exception)
			{
				// The clipboard may be held by another program; the next tick tries again.
			}

			if (bChanged)
			{
				// Removes the oldest memos until the count fits. With a maximum of 50 and 51
				// memos, one memo is removed.
				while (m_tOptions.m_bLimitEntries && m_tMemo.GetItemCount() > m_tOptions.m_iMaximumEntries)
					m_tMemo.RemoveOldestEntry();
				FillList();
				// This is the last item in the current sort order, which need not be the newest
				// memo.
				if (m_tOptions.m_bScrollToLast && LvwMemos.Items.Count > 0)
					LvwMemos.Items[LvwMemos.Items.Count - 1].EnsureVisible();
			}
		}

		/// <summary>
		/// Puts the selected memo back on the clipboard, as text or as the image from its data.
		/// </summary>
		private void MenCopy_Click(object sender, EventArgs e)
		{
			int iIndex = GetSelectedIndex();
			if (iIndex < 0)
				return;

			ClassMemo.MemoEntry tEntry = m_tMemo.GetEntry( iIndex);
			if (tEntry.Type == ClassMemo.CMEMO_TYPE_TEXT)
			{
				// Recorded before SetText, so that when the next tick sees this text as new, the
				// ignore check skips it.
				if (m_tOptions.m_bIgnoreCopyActions)
					m_tOptions.m_sClipboardText = tEntry.Text;
				Clipboard.SetText( tEntry.Text);
			}
			else
			{
				// Data holds the encoded image bytes, which are decoded here to put a real image
				// on the clipboard.
				Image tImage = Image.FromStream( new MemoryStream( tEntry.Data));
				if (m_tOptions.m_bIgnoreCopyActions)
					m_tOptions.m_sClipboardImageHashString = GetImageHash( tImage);
				Clipboard.SetImage( tImage);
			}
		}

		/// <summary>
		/// OK writes the text back and keeps the memo's date. Collecting pauses meanwhile, so the
		/// memo indexes stay as they are; a change made meanwhile is collected afterwards.
		/// </summary>
		private void MenEditEntry_Click(object sender, EventArgs e)
		{
			int iIndex = GetSelectedIndex();
			if (iIndex < 0)
				return;

			ClassMemo.MemoEntry tEntry = m_tMemo.GetEntry( iIndex);
			if (tEntry.Type != ClassMemo.CMEMO_TYPE_TEXT)
				return;

			FrmEditor tForm = new FrmEditor( this.Font, m_tLanguage, m_tOptions);
			tForm.SetText( tEntry.Text);
			m_tOptions.m_tEditorPos.SetToForm( tForm);

			// The timer is off while the modal editor is open. Afterwards it is switched on again
			// only if collecting is enabled.
			TmrClipboard.Enabled = false;
			DialogResult tResult = tForm.ShowDialog( this);
			TmrClipboard.Enabled = m_tOptions.m_bCollectEntries;

			// The editor position is stored whether the dialog was confirmed or cancelled.
			m_tOptions.m_tEditorPos.GetFromForm( tForm, false);
			if (tResult == DialogResult.OK)
			{
				m_tMemo.SetTextEntry( iIndex, tForm.GetText(), tEntry.Date);
				FillList();
			}
			tForm.Dispose();
		}

		private void MenDelete_Click(object sender, EventArgs e)
		{
			int iIndex = GetSelectedIndex();
			if (iIndex < 0)
				return;

			// FillList renumbers every Tag, because memos after the removed one move down by one
			// index.
			m_tMemo.RemoveAt( iIndex);
			FillList();
		}

		/// <summary>
		/// Only one find window exists at a time; it searches the memo list through its delegates.
		/// </summary>
		private void MenFind_Click(object sender, EventArgs e)
		{
			if (m_tFormFindReplace == null)
			{
				m_tFormFindReplace = new FrmFindReplace( this.Font, m_tLanguage, m_tOptions);
				m_tFormFindReplace.SetAsFindOnlyDialog();
				// Passed by reference, so the find history lives in the options and outlives this
				// window.
				m_tFormFindReplace.SetBuffers( ref m_tOptions.m_saFindBuffers, ref m_tOptions.m_saReplaceBuffers);
				m_tFormFindReplace.FindNextDelegate = new FrmFindReplace.ExternalFindNext( FindNextEntry);
				m_tFormFindReplace.FindResetDelegate = new FrmFindReplace.ExternalFindReset( FindResetEntry);
				m_tFormFindReplace.CloseFormDelegate = new FrmFindReplace.FormIsClosed( FormFindReplaceClosed);

				m_tFormFindReplace.CenterToForm( this);
				m_tFormFindReplace.Show( this);
			}
			else
			{
				m_tFormFindReplace.BringToFront();
			}
		}

		private void FormFindReplaceClosed()
		{
			m_tFormFindReplace = null;
		}

		/// <summary>
		/// Searches the memo texts, ignoring case, from the item after the selected one. With none
		/// left, the search starts once more from the top when allowed; else the user is told.
		/// </summary>
		private void FindNextEntry( FrmFindReplace tFrmFind, bool bAllowRestart)
		{
			// Both sides are upper-cased, which makes the Contains test below ignore case.
			string sFindText = tFrmFind.GetFindText().ToUpper();
			if (sFindText == "")
				return;

			int iStart = 0;
			// SelectedIndices gives a list position, so the search follows display order; the memo
			// text is looked up through each item's Tag.
			if (LvwMemos.SelectedIndices.Count > 0)
				iStart = LvwMemos.SelectedIndices[0] + 1;

			for (int i = iStart; i < LvwMemos.Items.Count; i++)
			{
				if (m_tMemo.GetEntry( (int)LvwMemos.Items[i].Tag).Text.ToUpper().Contains( sFindText))
				{
					LvwMemos.SelectedItems.Clear();
					LvwMemos.Items[i].Selected = true;
					LvwMemos.Items[i].Focused = true;
					LvwMemos.Items[i].EnsureVisible();
					tFrmFind.FindResetFirstStart( false);
					return;
				}
			}

			// With the selection at position 3 and no match after it, the selection is cleared and
			// the search runs once more from position 0. Passing false stops a further restart,
			// and iStart 0 means the whole list was already searched.
			if (bAllowRestart && iStart > 0)
			{
				FindResetEntry( tFrmFind);
				FindNextEntry( tFrmFind, false);
				return;
			}
			tFrmFind.ShowNotFound();
		}

		private void FindResetEntry( FrmFindReplace tFrmFind)
		{
			LvwMemos.SelectedItems.Clear();
		}

		private void LvwMemos_DoubleClick(object sender, EventArgs e)
		{
			// A double-click either copies the memo back or opens it in the editor, depending on
			// the option.
			if (m_tOptions.m_bCopyOnDoubleClick)
				MenCopy_Click( sender, e);
			else
				MenEditEntry_Click( sender, e);
		}

		private void MenInfo_Click(object sender, EventArgs e)
		{
			FrmInfo tForm = new FrmInfo( this.Font, m_tLanguage, m_tOptions);
			tForm.ShowDialog( this);
			tForm.Dispose();
		}

		/// <summary>
		/// What the clipboard holds at the start is taken as seen, so it is not collected.
		/// </summary>
		private void FrmMain_Load(object sender, EventArgs e)
		{
			m_tOptions.m_tWindowPos.SetToForm( this);

			try
			{
				// Reading at load time marks the current clipboard content as seen before the
				// timer starts.
				m_sLastClipboardText = Clipboard.GetText();
				if (Clipboard.ContainsImage())
					m_tOptions.m_sClipboardImageHashString = GetImageHash( Clipboard.GetImage());
			}
			catch (Exception)
			{
			}

			// Interval and enabling are set here, after the clipboard state is read, so the first
			// tick compares against it.
			TmrClipboard.Interval = m_tOptions.m_iTimerInterval;
			TmrClipboard.Enabled = m_tOptions.m_bCollectEntries;
		}

		private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Stopped first so no tick can change the memos while they are being saved.
			TmrClipboard.Enabled = false;
			m_tOptions.m_tWindowPos.GetFromForm( this, false);
			if (m_tOptions.m_bStoreState)
			{
				m_tMemo.SaveToFile( m_tOptions.m_sStateFile);
			}
		}

		/// <summary>
		/// Each entry falls back to the English text when the language source has no value for its
		/// key.
		/// </summary>
		private void SetLanguage()
		{
			MenEdit.Text		= m_tLanguage.EntryGetString( "FrmMain.MenEdit",		"Edit");
			MenCopy.Text		= m_tLanguage.EntryGetString( "FrmMain.MenCopy",		"Copy");
			MenEditEntry.Text	= m_tLanguage.EntryGetString( "FrmMain.MenEditEntry",	"Edit");
			MenDelete.Text		= m_tLanguage.EntryGetString( "FrmMain.MenDelete",		"Delete");
			MenFind.Text		= m_tLanguage.EntryGetString( "FrmMain.MenFind",		"Find");
			MenHelp.Text		= m_tLanguage.EntryGetString( "FrmMain.MenHelp",		"?");
			MenInfo.Text		= m_tLanguage.EntryGetString( "FrmMain.MenInfo",		"Info");

			ColText.Text		= m_tLanguage.EntryGetString( "FrmMain.ColText",		"Text");
			ColDate.Text		= m_tLanguage.EntryGetString( "FrmMain.ColDate",		"Date");
		}

		/// <summary>
		/// Disposes resources used by this form.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.MenMain = new System.Windows.Forms.MenuStrip();
			this.MenEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.MenCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.MenEditEntry = new System.Windows.Forms.ToolStripMenuItem();
			this.MenDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.MenEditLine01 = new System.Windows.Forms.ToolStripSeparator();
			this.MenFind = new System.Windows.Forms.ToolStripMenuItem();
			this.MenHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.MenInfo = new System.Windows.Forms.ToolStripMenuItem();
			this.LvwMemos = new System.Windows.Forms.ListView();
			this.ColText = new System.Windows.Forms.ColumnHeader();
			this.ColDate = new System.Windows.Forms.ColumnHeader();
			this.TmrClipboard = new System.Windows.Forms.Timer(this.components);
			this.MenMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// MenMain
			// 
			this.MenMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenEdit,
            this.MenHelp});
			this.MenMain.Location = new System.Drawing.Point(0, 0);
			this.MenMain.Name = "MenMain";
			this.MenMain.Size = new System.Drawing.Size(534, 25);
			this.MenMain.TabIndex = 0;
			// 
			// MenEdit
			// 
			this.MenEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenCopy,
            this.MenEditEntry,
            this.MenDelete,
            this.MenEditLine01,
            this.MenFind});
			this.MenEdit.Name = "MenEdit";
			this.MenEdit.Text = "Edit";
			// 
			// MenCopy
			// 
			this.MenCopy.Name = "MenCopy";
			this.MenCopy.Text = "Copy";
			this.MenCopy.Click += new System.EventHandler(this.MenCopy_Click);
			// 
			// MenEditEntry
			// 
			this.MenEditEntry.Name = "MenEditEntry";
			this.MenEditEntry.Text = "Edit";
			this.MenEditEntry.Click += new System.EventHandler(this.MenEditEntry_Click);
			// 
			// MenDelete
			// 
			this.MenDelete.Name = "MenDelete";
			this.MenDelete.Text = "Delete";
			this.MenDelete.Click += new System.EventHandler(this.MenDelete_Click);
			// 
			// MenEditLine01
			// 
			this.MenEditLine01.Name = "MenEditLine01";
			// 
			// MenFind
			// 
			this.MenFind.Name = "MenFind";
			this.MenFind.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
			this.MenFind.Text = "Find";
			this.MenFind.Click += new System.EventHandler(this.MenFind_Click);
			// 
			// MenHelp
			// 
			this.MenHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenInfo});
			this.MenHelp.Name = "MenHelp";
			this.MenHelp.Text = "?";
			// 
			// MenInfo
			// 
			this.MenInfo.Name = "MenInfo";
			this.MenInfo.Text = "Info";
			this.MenInfo.Click += new System.EventHandler(this.MenInfo_Click);
			// 
			// LvwMemos
			// 
			this.LvwMemos.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColText,
            this.ColDate});
			this.LvwMemos.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LvwMemos.FullRowSelect = true;
			this.LvwMemos.HideSelection = false;
			this.LvwMemos.MultiSelect = false;
			this.LvwMemos.Name = "LvwMemos";
			this.LvwMemos.TabIndex = 1;
			this.LvwMemos.View = System.Windows.Forms.View.Details;
			this.LvwMemos.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.LvwMemos_ColumnClick);
			this.LvwMemos.DoubleClick += new System.EventHandler(this.LvwMemos_DoubleClick);
			// 
			// ColText
			// 
			this.ColText.Text = "Text";
			this.ColText.Width = 330;
			// 
			// ColDate
			// 
			this.ColDate.Text = "Date";
			this.ColDate.Width = 170;
			// 
			// TmrClipboard
			// 
			this.TmrClipboard.Tick += new System.EventHandler(this.TmrClipboard_Tick);
			// 
			// FrmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(534, 341);
			this.Controls.Add(this.LvwMemos);
			this.Controls.Add(this.MenMain);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.MainMenuStrip = this.MenMain;
			this.Name = "FrmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Load += new System.EventHandler(this.FrmMain_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMain_FormClosing);
			this.MenMain.ResumeLayout(false);
			this.MenMain.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
