/*
 * Hosts a multi-line text editor dialog: the caller builds it with fonts, a language table and
 * shared options, fills it through SetText and reads the text back through GetText. File menu
 * items load and save plain text using the charset name in the options, and Print passes the lines
 * to a print preview form. Cut and copy, by menu or by Ctrl+C/Ctrl+X, also store the selection in
 * the options' clipboard text when m_bIgnoreCopyActions is set. Find and Find next share one
 * find/replace window, created on demand, which clears its own reference here through a close
 * callback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;


namespace Memo
{
	public class FrmEditor : System.Windows.Forms.Form
	{
		/// <summary>
		/// Null until Find or Find next first runs, and set back to null by FormFindReplaceClosed
		/// when that window closes, so the next call builds a new one.
		/// </summary>
		private FrmFindReplace m_tFormFindReplace;

		private ClassInit m_tLanguage;
		private ClassOptions m_tOptions;

		private ClassFormColors	m_tFormColors;

		private string m_sResultText;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuStrip MenMain;
		private System.Windows.Forms.ToolStripMenuItem MenFile;
		private System.Windows.Forms.ToolStripMenuItem MenOpen;
		private System.Windows.Forms.ToolStripMenuItem MenSaveAs;
		private System.Windows.Forms.ToolStripSeparator MenFileLine01;
		private System.Windows.Forms.ToolStripMenuItem MenPrint;
		private System.Windows.Forms.ToolStripMenuItem MenEdit;
		private System.Windows.Forms.ToolStripMenuItem MenCut;
		private System.Windows.Forms.ToolStripMenuItem MenCopy;
		private System.Windows.Forms.ToolStripMenuItem MenPaste;
		private System.Windows.Forms.ToolStripSeparator MenEditLine01;
		private System.Windows.Forms.ToolStripMenuItem MenSelectAll;
		private System.Windows.Forms.OpenFileDialog OpdOpen;
		private System.Windows.Forms.SaveFileDialog SvdSave;
		private System.Windows.Forms.Panel PnlButtons;
		private System.Windows.Forms.Button BtnCancel;
		private System.Windows.Forms.Button BtnOK;
		private System.Windows.Forms.TextBox EdtMain;
		private System.Windows.Forms.ToolStripMenuItem MenFind;
		private System.Windows.Forms.ToolStripMenuItem MenFindNext;

		public FrmEditor(	Font tFont, ClassInit tLanguage, ClassOptions tOptions)
		{
			InitializeComponent();

			m_tLanguage = tLanguage;
			m_tOptions = tOptions;

			// Colors are applied from the object CreateCopy returns, and the button panel is
			// registered on it, rather than on m_tOptions.m_tFormColors itself.
			m_tFormColors = m_tOptions.m_tFormColors.CreateCopy();
			m_tFormColors.AddButtonPanel( this.PnlButtons);
			m_tFormColors.AssignColorsToForm( this);

			// The form and menu use the font passed in, while the text box uses the editor font
			// from the options.
			this.Font = tFont;
			this.MenMain.Font = this.Font;
			this.EdtMain.Font = m_tOptions.m_tEditorFont;

			// Runs after InitializeComponent because it overwrites the designer's captions and
			// dialog filters with language entries.
			SetLanguage();

			m_sResultText = "";
		}

		/// <summary>
		/// sText must not be null, since its Length is read to put the caret at the end, and
		/// ScrollToCaret then brings that end into view.
		/// </summary>
		public void SetText( string sText)
		{
			this.EdtMain.Text = sText;
			this.EdtMain.SelectionStart = sText.Length;
			this.EdtMain.ScrollToCaret();
			m_sResultText = sText;
		}
		/// <summary>
		/// Returns the current text whether the dialog closed with OK or Cancel; telling the two
		/// apart is left to the caller's DialogResult.
		/// </summary>
		public string GetText()
		{
			return EdtMain.Text;
		}
		/// <summary>
		/// The panel is docked at the bottom, so hiding it lets the text box, docked to Fill, take
		/// the freed space.
		/// </summary>
		public void HideButtons()
		{
			this.PnlButtons.Visible = false;
		}
		private void MenOpen_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.OpdOpen.ShowDialog() == DialogResult.OK)
				{
					// An empty charset name uses ReadAllText's default decoding; any other name is
					// looked up with Encoding.GetEncoding.
					if (m_tOptions.m_sCharset == "")
					{
						// The text box is assigned only after the read completes, so an exception
						// caught below leaves its content as it was.
						EdtMain.Text = File.ReadAllText(this.OpdOpen.FileName);
					}
					else
					{
						this.EdtMain.Text =File.ReadAllText( this.OpdOpen.FileName, Encoding.GetEncoding( m_tOptions.m_sCharset));
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Same charset rule as opening. A failure, such as an unknown charset name or a folder that
		/// cannot be written, is shown to the user, as the file may be missing or partly written.
		/// </summary>
		private void MenSaveAs_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.SvdSave.ShowDialog() == DialogResult.OK)
				{
					if (m_tOptions.m_sCharset == "")
					{
						File.WriteAllText( this.SvdSave.FileName, EdtMain.Text);
					}
					else
					{
						File.WriteAllText(this.SvdSave.FileName, EdtMain.Text, Encoding.GetEncoding(m_tOptions.m_sCharset));
					}
				}
			}
			catch (Exception tException)
			{
				MessageBox.Show(tException.Message);
			}
		}

		private void MenPrint_Click(object sender, EventArgs e)
		{
			// The preview gets one blank leading entry, then one entry per line, all Transparent;
			// for text "a" and "b" on two lines the buffer holds "", "a", "b".
			List<KeyValuePair<string, System.Drawing.Color>>	oBuffer = new List<KeyValuePair<string, System.Drawing.Color>>();
			KeyValuePair<string,System.Drawing.Color>			oPair;

			oPair = new KeyValuePair<string, System.Drawing.Color>( "", System.Drawing.Color.Transparent);
			oBuffer.Add(oPair);

			for( int i=0; i<EdtMain.Lines.Length; i++)
			{
				oPair = new KeyValuePair<string, System.Drawing.Color>( EdtMain.Lines[i], System.Drawing.Color.Transparent);
				oBuffer.Add(oPair);
			}

			FrmPrintPreviewText		tForm;

			tForm = new FrmPrintPreviewText( this.Font, m_tOptions.m_tEditorFont, m_tLanguage, m_tOptions);

			// The title is the form caption followed by the current time in yyyy-MM-dd HH:mm:ss
			// form.
			tForm.DialogInit(	oBuffer, this.Text + " - " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "Alternate Memo page -");

			tForm.ShowDialog();
		}

		private void MenPasteToCalc_Click(object sender, EventArgs e)
		{
			m_sResultText = EdtMain.Text;

			Close();
		}

		private void MenCut_Click(object sender, EventArgs e)
		{
			// Saving the selection must happen before Cut, which removes the selected text from
			// the box.
			if (m_tOptions.m_bIgnoreCopyActions &&
				EdtMain.SelectedText != null)
			{
				m_tOptions.m_sClipboardText = EdtMain.SelectedText;
			}

			EdtMain.Cut();
		}

		private void MenCopy_Click(object sender, EventArgs e)
		{
			if (m_tOptions.m_bIgnoreCopyActions &&
				EdtMain.SelectedText != null)
			{
				m_tOptions.m_sClipboardText = EdtMain.SelectedText;
			}

			EdtMain.Copy();
		}

		private void MenPaste_Click(object sender, EventArgs e)
		{
			EdtMain.Paste();
		}

		private void MenSelectAll_Click(object sender, EventArgs e)
		{
			EdtMain.SelectAll();
		}

		private void MenFind_Click(object sender, EventArgs e)
		{
			// The first call creates the window, hands it this text box and the shared search
			// histories, and centers it on this form.
			if (m_tFormFindReplace == null)
			{
				m_tFormFindReplace = new FrmFindReplace( this.Font, m_tLanguage, m_tOptions);
				m_tFormFindReplace.SetTextBoxCtrl( EdtMain);
				// The buffers are passed by ref, so the window works on the option fields
				// themselves rather than on copies of their current values.
				m_tFormFindReplace.SetBuffers( ref m_tOptions.m_saFindBuffers, ref m_tOptions.m_saReplaceBuffers);
				// Only a newly created window is seeded with the selection; a reused one keeps the
				// find text it already has.
				if (EdtMain.SelectedText != "")
				{
					m_tFormFindReplace.SetFindText( EdtMain.SelectedText);
				}

				m_tFormFindReplace.CloseFormDelegate = new FrmFindReplace.FormIsClosed(FormFindReplaceClosed);

				m_tFormFindReplace.CenterToForm(this);
				m_tFormFindReplace.Show(this);
			}
			else
			{
				// The histories are handed over again on each reuse, and the window keeps its
				// current position.
				m_tFormFindReplace.SetBuffers(ref m_tOptions.m_saFindBuffers, ref m_tOptions.m_saReplaceBuffers);

				if (m_tFormFindReplace.Visible)
				{
					m_tFormFindReplace.BringToFront();
				}
				else
				{
					m_tFormFindReplace.Show(this);
				}
			}
		}

		private void FormFindReplaceClosed()
		{
			m_tFormFindReplace = null;
		}

		private void MenFindNext_Click(object sender, EventArgs e)
		{
			// Here the window is built and wired but not shown, so F3 can search with it while it
			// stays hidden.
			if (m_tFormFindReplace == null)
			{
				m_tFormFindReplace = new FrmFindReplace(this.Font, m_tLanguage, m_tOptions);
				m_tFormFindReplace.SetTextBoxCtrl(EdtMain);
				m_tFormFindReplace.SetBuffers(ref m_tOptions.m_saFindBuffers, ref m_tOptions.m_saReplaceBuffers);

				m_tFormFindReplace.CloseFormDelegate = new FrmFindReplace.FormIsClosed(FormFindReplaceClosed);

				m_tFormFindReplace.CenterToForm(this);
			}

			m_tFormFindReplace.FindNext(true);
		}

		/// <summary>
		/// KeyDown runs before the text box handles the key, so for Ctrl+X the selection is still
		/// there to record; the box performs the actual copy or cut itself.
		/// </summary>
		private void EdtMain_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Control == true &&
				e.Shift == false)
			{
				if (e.KeyCode == Keys.C ||
					e.KeyCode == Keys.X)
				{
					if (m_tOptions.m_bIgnoreCopyActions &&
						EdtMain.SelectedText != null)
					{
						m_tOptions.m_sClipboardText = EdtMain.SelectedText;
					}
				}
			}
		}

		private void SetLanguage()
		{
			// Each entry falls back to the given English text when the language table has no value
			// for the key.
			this.Text			= m_tLanguage.EntryGetString( "FrmEditor.Caption",		"Editor");

			MenFile.Text		= m_tLanguage.EntryGetString( "FrmEditor.MenFile",		"File");
			MenOpen.Text		= m_tLanguage.EntryGetString( "FrmEditor.MenOpen",		"Open");
			MenSaveAs.Text		= m_tLanguage.EntryGetString( "FrmEditor.MenSaveAs",	"Save as");
			MenPrint.Text		= m_tLanguage.EntryGetString( "FrmEditor.MenPrint",		"Print");

			MenEdit.Text		= m_tLanguage.EntryGetString( "FrmEditor.MenEdit",		"Edit");
			MenCut.Text			= m_tLanguage.EntryGetString( "FrmEditor.MenCut",		"Cut");
			MenCopy.Text		= m_tLanguage.EntryGetString( "FrmEditor.MenCopy",		"Copy");
			MenPaste.Text		= m_tLanguage.EntryGetString( "FrmEditor.MenPaste",		"Paste");
			MenSelectAll.Text	= m_tLanguage.EntryGetString( "FrmEditor.MenSelectAll", "Select all");
			MenFind.Text		= m_tLanguage.EntryGetString( "FrmEditor.MenFind",		"Find");
			MenFindNext.Text	= m_tLanguage.EntryGetString( "FrmEditor.MenFindNext",	"Find next");

			BtnOK.Text			= m_tLanguage.EntryGetString( "FrmEditor.BtnOK",		"OK");
			BtnCancel.Text		= m_tLanguage.EntryGetString( "FrmEditor.BtnCancel",	"Cancel");

			OpdOpen.Filter		= m_tLanguage.EntryGetString( "FrmEditor.OpdOpen",		"Text files (*.txt)|*.txt");
			// The save dialog reuses the open dialog's filter so both offer the same file types.
			SvdSave.Filter		= OpdOpen.Filter;
		}

		/// <summary>
		/// Disposes resources used by this form.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose( bool disposing )
		{
			// Container components are disposed only on an explicit Dispose; base.Dispose runs in
			// both cases.
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.MenMain = new System.Windows.Forms.MenuStrip();
			this.MenFile = new System.Windows.Forms.ToolStripMenuItem();
			this.MenOpen = new System.Windows.Forms.ToolStripMenuItem();
			this.MenSaveAs = new System.Windows.Forms.ToolStripMenuItem();
			this.MenFileLine01 = new System.Windows.Forms.ToolStripSeparator();
			this.MenPrint = new System.Windows.Forms.ToolStripMenuItem();
			this.MenEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.MenCut = new System.Windows.Forms.ToolStripMenuItem();
			this.MenCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.MenPaste = new System.Windows.Forms.ToolStripMenuItem();
			this.MenEditLine01 = new System.Windows.Forms.ToolStripSeparator();
			this.MenSelectAll = new System.Windows.Forms.ToolStripMenuItem();
			this.OpdOpen = new System.Windows.Forms.OpenFileDialog();
			this.SvdSave = new System.Windows.Forms.SaveFileDialog();
			this.PnlButtons = new System.Windows.Forms.Panel();
			this.BtnCancel = new System.Windows.Forms.Button();
			this.BtnOK = new System.Windows.Forms.Button();
			this.EdtMain = new System.Windows.Forms.TextBox();
			this.MenFind = new System.Windows.Forms.ToolStripMenuItem();
			this.MenFindNext = new System.Windows.Forms.ToolStripMenuItem();
			this.MenMain.SuspendLayout();
			this.PnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// MenMain
			// 
			this.MenMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenFile,
            this.MenEdit});
			this.MenMain.Location = new System.Drawing.Point(0, 0);
			this.MenMain.Name = "MenMain";
			this.MenMain.Size = new System.Drawing.Size(653, 25);
			this.MenMain.TabIndex = 0;
			this.MenMain.Text = "menuStrip1";
			// 
			// MenFile
			// 
			this.MenFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenOpen,
            this.MenSaveAs,
            this.MenFileLine01,
            this.MenPrint});
			this.MenFile.Name = "MenFile";
			this.MenFile.Size = new System.Drawing.Size(39, 21);
			this.MenFile.Text = "File";
			// 
			// MenOpen
			// 
			this.MenOpen.Name = "MenOpen";
			this.MenOpen.Size = new System.Drawing.Size(180, 22);
			this.MenOpen.Text = "Open";
			this.MenOpen.Click += new System.EventHandler(this.MenOpen_Click);
			// 
			// MenSaveAs
			// 
			this.MenSaveAs.Name = "MenSaveAs";
			this.MenSaveAs.Size = new System.Drawing.Size(180, 22);
			this.MenSaveAs.Text = "Save as";
			this.MenSaveAs.Click += new System.EventHandler(this.MenSaveAs_Click);
			// 
			// MenFileLine01
			// 
			this.MenFileLine01.Name = "MenFileLine01";
			this.MenFileLine01.Size = new System.Drawing.Size(177, 6);
			// 
			// MenPrint
			// 
			this.MenPrint.Name = "MenPrint";
			this.MenPrint.Size = new System.Drawing.Size(180, 22);
			this.MenPrint.Text = "Print";
			this.MenPrint.Click += new System.EventHandler(this.MenPrint_Click);
			// 
			// MenEdit
			// 
			this.MenEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenCut,
            this.MenCopy,
            this.MenPaste,
            this.MenSelectAll,
            this.MenEditLine01,
            this.MenFind,
            this.MenFindNext});
			this.MenEdit.Name = "MenEdit";
			this.MenEdit.Size = new System.Drawing.Size(42, 21);
			this.MenEdit.Text = "Edit";
			// 
			// MenCut
			// 
			this.MenCut.Name = "MenCut";
			this.MenCut.Size = new System.Drawing.Size(180, 22);
			this.MenCut.Text = "Cut";
			this.MenCut.Click += new System.EventHandler(this.MenCut_Click);
			// 
			// MenCopy
			// 
			this.MenCopy.Name = "MenCopy";
			this.MenCopy.Size = new System.Drawing.Size(180, 22);
			this.MenCopy.Text = "Copy";
			this.MenCopy.Click += new System.EventHandler(this.MenCopy_Click);
			// 
			// MenPaste
			// 
			this.MenPaste.Name = "MenPaste";
			this.MenPaste.Size = new System.Drawing.Size(180, 22);
			this.MenPaste.Text = "Paste";
			this.MenPaste.Click += new System.EventHandler(this.MenPaste_Click);
			// 
			// MenEditLine01
			// 
			this.MenEditLine01.Name = "MenEditLine01";
			this.MenEditLine01.Size = new System.Drawing.Size(177, 6);
			// 
			// MenSelectAll
			// 
			this.MenSelectAll.Name = "MenSelectAll";
			this.MenSelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
			this.MenSelectAll.Size = new System.Drawing.Size(180, 22);
			this.MenSelectAll.Text = "Select all";
			this.MenSelectAll.Click += new System.EventHandler(this.MenSelectAll_Click);
			// 
			// OpdOpen
			// 
			this.OpdOpen.Filter = "(*.TXT)|*.txt";
			// 
			// SvdSave
			// 
			this.SvdSave.Filter = "(*.TXT)|*.txt";
			// 
			// PnlButtons
			// 
			this.PnlButtons.Controls.Add(this.BtnCancel);
			this.PnlButtons.Controls.Add(this.BtnOK);
			this.PnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.PnlButtons.Location = new System.Drawing.Point(0, 298);
			this.PnlButtons.Name = "PnlButtons";
			this.PnlButtons.Size = new System.Drawing.Size(653, 42);
			this.PnlButtons.TabIndex = 2;
			// 
			// BtnCancel
			// 
			this.BtnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.BtnCancel.Location = new System.Drawing.Point(329, 9);
			this.BtnCancel.Name = "BtnCancel";
			this.BtnCancel.Size = new System.Drawing.Size(110, 26);
			this.BtnCancel.TabIndex = 5;
			this.BtnCancel.Text = "Cancel";
			this.BtnCancel.UseVisualStyleBackColor = true;
			// 
			// BtnOK
			// 
			this.BtnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.BtnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.BtnOK.Location = new System.Drawing.Point(213, 9);
			this.BtnOK.Name = "BtnOK";
			this.BtnOK.Size = new System.Drawing.Size(110, 26);
			this.BtnOK.TabIndex = 4;
			this.BtnOK.Text = "OK";
			this.BtnOK.UseVisualStyleBackColor = true;
			// 
			// EdtMain
			// 
			this.EdtMain.AcceptsReturn = true;
			this.EdtMain.AcceptsTab = true;
			this.EdtMain.BackColor = System.Drawing.Color.White;
			this.EdtMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.EdtMain.HideSelection = false;
			this.EdtMain.Location = new System.Drawing.Point(0, 25);
			this.EdtMain.MaxLength = 2097152;
			this.EdtMain.Multiline = true;
			this.EdtMain.Name = "EdtMain";
			this.EdtMain.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.EdtMain.Size = new System.Drawing.Size(653, 273);
			this.EdtMain.TabIndex = 3;
			this.EdtMain.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EdtMain_KeyDown);
			// 
			// MenFind
			// 
			this.MenFind.Name = "MenFind";
			this.MenFind.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
			this.MenFind.Size = new System.Drawing.Size(180, 22);
			this.MenFind.Text = "Find";
			this.MenFind.Click += new System.EventHandler(this.MenFind_Click);
			// 
			// MenFindNext
			// 
			this.MenFindNext.Name = "MenFindNext";
			this.MenFindNext.ShortcutKeys = System.Windows.Forms.Keys.F3;
			this.MenFindNext.Size = new System.Drawing.Size(180, 22);
			this.MenFindNext.Text = "Find next";
			this.MenFindNext.Click += new System.EventHandler(this.MenFindNext_Click);
			// 
			// FrmEditor
			// 
			this.AcceptButton = this.BtnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.BtnCancel;
			this.ClientSize = new System.Drawing.Size(653, 340);
			this.Controls.Add(this.EdtMain);
			this.Controls.Add(this.PnlButtons);
			this.Controls.Add(this.MenMain);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.MainMenuStrip = this.MenMain;
			this.MinimizeBox = false;
			this.Name = "FrmEditor";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Editor";
			this.MenMain.ResumeLayout(false);
			this.MenMain.PerformLayout();
			this.PnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
