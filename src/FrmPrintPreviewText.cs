/*
 * Shows a list of coloured text lines as pages in a preview window and prints them, leaving all
 * drawing to ClassPrintPreviewText. A new instance of that class is made for each page count and
 * each page drawn. DialogInit supplies the lines and shows page 1. The page panel's Paint event
 * draws m_iCurrentPage, while printing keeps its own page counter that starts at 1 and runs until
 * the page count is reached. The colours come from a copy of the shared options colours with this
 * form's button panel added, which leaves the shared instance's panel list unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;


namespace Memo
{
	/// <summary>
	/// Print window for a list of text lines: shows one page at a time on a white page panel and
	/// prints every page. Both are drawn by ClassPrintPreviewText.
	/// </summary>
	public class FrmPrintPreviewText : System.Windows.Forms.Form
	{
		private ClassInit m_tLanguage;
		private ClassOptions m_tOptions;

		private ClassFormColors m_tFormColors;

		private Font m_tContentFont;
		/// <summary>
		/// Each line's text and colour; empty until DialogInit replaces it.
		/// </summary>
		private List<KeyValuePair<string, Color>> m_oLines;
		private string m_sTitle;
		private string m_sPageText;
		private string m_sMPrintError;
		/// <summary>
		/// The 1-based page shown in the preview, always clamped by ShowPage.
		/// </summary>
		private int m_iCurrentPage;
		/// <summary>
		/// Kept apart from m_iCurrentPage, so printing does not move the page shown in the preview.
		/// </summary>
		private int m_iPrintPage;

		/// <summary>
		/// PageBounds is in hundredths of an inch, so a page 850 wide becomes a bitmap 850 * 150 /
		/// 100 = 1275 pixels wide.
		/// </summary>
		private const int PRINT_DPI = 150;

		private System.Windows.Forms.Panel PnlButtons;
		private System.Windows.Forms.Button BtnPrevious;
		private System.Windows.Forms.Label LblPage;
		private System.Windows.Forms.Button BtnNext;
		private System.Windows.Forms.Button BtnPrint;
		private System.Windows.Forms.Button BtnClose;
		private System.Windows.Forms.Panel PnlBackground;
		private System.Windows.Forms.Panel PnlPage;
		private System.Drawing.Printing.PrintDocument PdcPrint;

		public FrmPrintPreviewText(	Font tFont, Font tContentFont, ClassInit tLanguage, ClassOptions tOptions)
		{
			InitializeComponent();

			m_tLanguage = tLanguage;
			m_tOptions = tOptions;
			m_tContentFont = tContentFont;

			// Copied so that adding this form's panel does not affect other forms using the shared
			// colours.
			m_tFormColors = m_tOptions.m_tFormColors.CreateCopy();
			m_tFormColors.AddButtonPanel( this.PnlButtons);
			m_tFormColors.AssignColorsToForm( this);

			this.Font = tFont;

			SetLanguage();

			m_oLines = new List<KeyValuePair<string, Color>>();
			m_sTitle = "";
			m_sPageText = "";
			m_iCurrentPage = 1;
		}

		public void DialogInit( List<KeyValuePair<string, Color>> oLines, String sTitle, String sPageText)
		{
			m_oLines = oLines;
			m_sTitle = sTitle;
			m_sPageText = sPageText;
			ShowPage( 1);
		}

		private int GetPageCount()
		{
			// Made with no graphics and zero size, and used only to count the pages.
			ClassPrintPreviewText tPreview = new ClassPrintPreviewText( this.Font, m_tContentFont, null, 0, 0);
			tPreview.SetParameters( m_oLines, m_sTitle, true, true);
			return tPreview.GetPageCount();
		}

		private void ShowPage( int iPage)
		{
			int iPageCount = GetPageCount();

			// Keeps the page within 1 and the page count: asking for page 5 of 3 shows page 3, and
			// with no pages at all it stays at 1.
			m_iCurrentPage = Math.Max( 1, Math.Min( iPage, iPageCount));
			LblPage.Text = m_sPageText + " " + m_iCurrentPage + " / " + iPageCount;
			BtnPrevious.Enabled = m_iCurrentPage > 1;
			BtnNext.Enabled = m_iCurrentPage < iPageCount;
			PnlPage.Invalidate();
		}

		/// <summary>
		/// Draws one page, from its first row on, on a surface of the given size.
		/// </summary>
		private void DrawPage( Graphics tGraphics, int iWidth, int iHeight, int iPage)
		{
			ClassPrintPreviewText tPreview = new ClassPrintPreviewText( this.Font, m_tContentFont, ref tGraphics, iWidth, iHeight);

			tPreview.SetDPIValue( m_tOptions.m_iDPIValue);
			tPreview.SetParameters( m_oLines, m_sTitle, true, true);
			tPreview.SetCurrentPage( iPage);
			tPreview.DrawHeader();
			// The first line drawn is (page - 1) * CPPRV_LINECOUNT, using the page as the preview
			// object reports it.
			tPreview.DrawContent( (tPreview.GetCurrentPage() - 1) * ClassPrintPreviewText.CPPRV_LINECOUNT);
		}

		private void PnlPage_Paint(object sender, PaintEventArgs e)
		{
			DrawPage( e.Graphics, PnlPage.Width, PnlPage.Height, m_iCurrentPage);
		}

		/// <summary>
		/// The page keeps the proportions of a sheet: its width is its height times
		/// CPPRV_FACTOR_DEF, centred in the background.
		/// </summary>
		private void PnlBackground_Resize(object sender, EventArgs e)
		{
			int iMargin = 10;

			// At least 1 pixel high, so a very small window still gives a valid panel.
			PnlPage.Height = Math.Max( 1, PnlBackground.ClientSize.Height - 2 * iMargin);
			PnlPage.Width = (int)(PnlPage.Height * ClassPrintPreviewText.CPPRV_FACTOR_DEF);
			// Centred, but never closer than the margin to the left edge when the background is
			// narrower than the page.
			PnlPage.Left = Math.Max( iMargin, (PnlBackground.ClientSize.Width - PnlPage.Width) / 2);
			PnlPage.Top = iMargin;
			PnlPage.Invalidate();
		}

		private void BtnPrevious_Click(object sender, EventArgs e)
		{
			ShowPage( m_iCurrentPage - 1);
		}

		private void BtnNext_Click(object sender, EventArgs e)
		{
			ShowPage( m_iCurrentPage + 1);
		}

		/// <summary>
		/// Any failure, such as no printer being installed, is told in a message and the window
		/// stays open.
		/// </summary>
		private void BtnPrint_Click(object sender, EventArgs e)
		{
			try
			{
				using (PrintDialog tDialog = new PrintDialog())
				{
					tDialog.Document = PdcPrint;
					tDialog.UseEXDialog = true;
					if (tDialog.ShowDialog( this) == DialogResult.OK)
					{
						// Print raises BeginPrint once and then PrintPage for each page, as long
						// as HasMorePages stays true.
						PdcPrint.Print();
					}
				}
			}
			catch (Exception)
			{
				MessageBox.Show( this, m_sMPrintError);
			}
		}

		private void PdcPrint_BeginPrint(object sender, PrintEventArgs e)
		{
			// Resets the counter, so each print job starts at page 1.
			m_iPrintPage = 1;
		}

		private void PdcPrint_PrintPage(object sender, PrintPageEventArgs e)
		{
			// The page is drawn on a bitmap of the sheet's size at PRINT_DPI and that onto the
			// printer, so text and lines keep one scale whatever units the printer's graphics use.
			using (Bitmap tPage = new Bitmap( e.PageBounds.Width * PRINT_DPI / 100, e.PageBounds.Height * PRINT_DPI / 100))
			using (Graphics tGraphics = Graphics.FromImage( tPage))
			{
				tGraphics.Clear( Color.White);
				DrawPage( tGraphics, tPage.Width, tPage.Height, m_iPrintPage);
				e.Graphics.DrawImage( tPage, e.PageBounds);
			}
			m_iPrintPage++;
			// With 3 pages, the counter reaches 4 after page 3 and printing stops.
			e.HasMorePages = m_iPrintPage <= GetPageCount();
		}

		private void FrmPrintPreviewText_Load(object sender, EventArgs e)
		{
			m_tOptions.m_tPreviewPos.SetToForm( this);
		}

		private void FrmPrintPreviewText_FormClosing(object sender, FormClosingEventArgs e)
		{
			m_tOptions.m_tPreviewPos.GetFromForm( this, false);
		}

		/// <summary>
		/// Each entry falls back to the English text when the language source has no value for its
		/// key.
		/// </summary>
		private void SetLanguage()
		{
			this.Text			= m_tLanguage.EntryGetString( "FrmPrintPreviewText.Caption",		"Print preview");

			BtnPrevious.Text	= m_tLanguage.EntryGetString( "FrmPrintPreviewText.BtnPrevious",	"Previous");
			BtnNext.Text		= m_tLanguage.EntryGetString( "FrmPrintPreviewText.BtnNext",		"Next");
			BtnPrint.Text		= m_tLanguage.EntryGetString( "FrmPrintPreviewText.BtnPrint",		"Print");
			BtnClose.Text		= m_tLanguage.EntryGetString( "FrmPrintPreviewText.BtnClose",		"Close");

			// Kept in a field, because the text is shown only later, when printing fails.
			m_sMPrintError		= m_tLanguage.EntryGetString( "FrmPrintPreviewText.m_sMPrintError",	"Printing failed. Is a printer installed?");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.PnlButtons = new System.Windows.Forms.Panel();
			this.BtnPrevious = new System.Windows.Forms.Button();
			this.LblPage = new System.Windows.Forms.Label();
			this.BtnNext = new System.Windows.Forms.Button();
			this.BtnPrint = new System.Windows.Forms.Button();
			this.BtnClose = new System.Windows.Forms.Button();
			this.PnlBackground = new System.Windows.Forms.Panel();
			this.PnlPage = new System.Windows.Forms.Panel();
			this.PdcPrint = new System.Drawing.Printing.PrintDocument();
			this.PnlButtons.SuspendLayout();
			this.PnlBackground.SuspendLayout();
			this.SuspendLayout();
			// 
			// PnlButtons
			// 
			this.PnlButtons.Controls.Add(this.LblPage);
			this.PnlButtons.Controls.Add(this.BtnNext);
			this.PnlButtons.Controls.Add(this.BtnPrevious);
			this.PnlButtons.Controls.Add(this.BtnPrint);
			this.PnlButtons.Controls.Add(this.BtnClose);
			this.PnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.PnlButtons.Location = new System.Drawing.Point(0, 518);
			this.PnlButtons.Name = "PnlButtons";
			this.PnlButtons.Padding = new System.Windows.Forms.Padding(8);
			this.PnlButtons.Size = new System.Drawing.Size(653, 42);
			this.PnlButtons.TabIndex = 1;
			// 
			// BtnPrevious
			// 
			this.BtnPrevious.Dock = System.Windows.Forms.DockStyle.Left;
			this.BtnPrevious.Name = "BtnPrevious";
			this.BtnPrevious.Size = new System.Drawing.Size(75, 26);
			this.BtnPrevious.TabIndex = 0;
			this.BtnPrevious.UseVisualStyleBackColor = true;
			this.BtnPrevious.Click += new System.EventHandler(this.BtnPrevious_Click);
			// 
			// LblPage
			// 
			this.LblPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LblPage.Name = "LblPage";
			this.LblPage.TabIndex = 2;
			this.LblPage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// BtnNext
			// 
			this.BtnNext.Dock = System.Windows.Forms.DockStyle.Left;
			this.BtnNext.Name = "BtnNext";
			this.BtnNext.Size = new System.Drawing.Size(75, 26);
			this.BtnNext.TabIndex = 1;
			this.BtnNext.UseVisualStyleBackColor = true;
			this.BtnNext.Click += new System.EventHandler(this.BtnNext_Click);
			// 
			// BtnPrint
			// 
			this.BtnPrint.Dock = System.Windows.Forms.DockStyle.Right;
			this.BtnPrint.Name = "BtnPrint";
			this.BtnPrint.Size = new System.Drawing.Size(75, 26);
			this.BtnPrint.TabIndex = 3;
			this.BtnPrint.UseVisualStyleBackColor = true;
			this.BtnPrint.Click += new System.EventHandler(this.BtnPrint_Click);
			// 
			// BtnClose
			// 
			this.BtnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.BtnClose.Dock = System.Windows.Forms.DockStyle.Right;
			this.BtnClose.Name = "BtnClose";
			this.BtnClose.Size = new System.Drawing.Size(75, 26);
			this.BtnClose.TabIndex = 4;
			this.BtnClose.UseVisualStyleBackColor = true;
			// 
			// PnlBackground
			// 
			this.PnlBackground.BackColor = System.Drawing.Color.Gray;
			this.PnlBackground.Controls.Add(this.PnlPage);
			this.PnlBackground.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PnlBackground.Location = new System.Drawing.Point(0, 0);
			this.PnlBackground.Name = "PnlBackground";
			this.PnlBackground.Size = new System.Drawing.Size(653, 518);
			this.PnlBackground.TabIndex = 0;
			this.PnlBackground.Resize += new System.EventHandler(this.PnlBackground_Resize);
			// 
			// PnlPage
			// 
			this.PnlPage.BackColor = System.Drawing.Color.White;
			this.PnlPage.Location = new System.Drawing.Point(148, 10);
			this.PnlPage.Name = "PnlPage";
			this.PnlPage.Size = new System.Drawing.Size(352, 498);
			this.PnlPage.TabIndex = 0;
			this.PnlPage.Paint += new System.Windows.Forms.PaintEventHandler(this.PnlPage_Paint);
			// 
			// PdcPrint
			// 
			this.PdcPrint.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.PdcPrint_BeginPrint);
			this.PdcPrint.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.PdcPrint_PrintPage);
			// 
			// FrmPrintPreviewText
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.BtnClose;
			this.ClientSize = new System.Drawing.Size(653, 560);
			this.Controls.Add(this.PnlBackground);
			this.Controls.Add(this.PnlButtons);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.MinimizeBox = false;
			this.Name = "FrmPrintPreviewText";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Print preview";
			this.Load += new System.EventHandler(this.FrmPrintPreviewText_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmPrintPreviewText_FormClosing);
			this.PnlButtons.ResumeLayout(false);
			this.PnlBackground.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
