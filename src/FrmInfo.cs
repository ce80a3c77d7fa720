using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Memo.Properties;

namespace Memo
{
    public class FrmInfo : Form
    {
        private ClassInit m_tLanguage;
        private ClassOptions m_tOptions;
        /// <summary>
        /// Credit entries, filled and shuffled once per dialog; entry i becomes row i of
        /// PnlTranslations.
        /// </summary>
        private List<Translator> m_tlTranslators;
        private IContainer components;
        private Panel PnlBackground;
        private PictureBox ImgIcon;
        private PictureBox ImgDorneNia;
        private Button BtnOK;
        private Label LblVersion;
        private Label LblApplication;
        private Label LblComment;
        private Label LblCopyright;
        private LinkLabel LblDorneNia;
        private LinkLabel LblMail;
        private ContextMenuStrip PopInfo;
        private ToolStripMenuItem PopCopy;
        private Panel PnlTranslations;

        /// <summary>
        /// Order matters here: the designer controls must exist before anything touches them, and
        /// the credit controls are built before the font loops so that they also take the family of
        /// tFont while keeping their own size and style.
        /// </summary>
        public FrmInfo(Font tFont, ClassInit tLanguage, ClassOptions tOptions)
        {
            InitializeComponent();

            m_tLanguage = tLanguage;
            m_tOptions = tOptions;

            Font = tFont;

            BuildTranslatorList();

            foreach (Control tCtrl in PnlBackground.Controls)
            {
                tCtrl.Font = new Font(tFont.Name, tCtrl.Font.Size, tCtrl.Font.Style);
            }

            foreach (Control tCtrl in PnlTranslations.Controls)
            {
                tCtrl.Font = new Font(tFont.Name, tCtrl.Font.Size, tCtrl.Font.Style);
            }

            SetLanguage();

            // Replaces the designer placeholder text with the version constant.
            LblVersion.Text = ClassOptions.MEMO_VERSION;
        }

        private void LblDorneNia_DoubleClick(object sender, EventArgs e)
        {
            m_tOptions.StartProcess("http://www.vendor.example");
        }

        private void LblMail_DoubleClick(object sender, EventArgs e)
        {
            m_tOptions.StartProcess("mailto:info@vendor.example");
        }

        /// <summary>
        /// SourceControl is the control the menu was opened on; PopInfo is attached to both contact
        /// links and to every credit link, and the visible text is copied, not the Tag target.
        /// </summary>
        private void PopCopy_Click(object sender, EventArgs e)
        {
            if (PopInfo.SourceControl is LinkLabel tLink)
            {
                Clipboard.SetText(tLink.Text);
            }
        }

        private void BuildTranslatorList()
        {
            m_tlTranslators = new List<Translator>();

            AddTranslatorToList("French by:", "Luc (luc@mail.example)", "mailto:luc@mail.example");
            AddTranslatorToList("Italian by:", "Paolo Bianchi (paolo.b@mail.example)", "mailto:paolo.b@mail.example");
            AddTranslatorToList("Greek by:", "nikos (www.nikos.example)", "http://www.nikos.example");
            AddTranslatorToList("Swedish by:", "Lars (lars@mail.example)", "mailto:lars@mail.example");
            AddTranslatorToList("Russian by:", "Pavel Orlov (pavel.o@mail.example)", "mailto:pavel.o@mail.example");
            AddTranslatorToList("Japanese by:", "Kenji (http://kenji.example/)", "http://kenji.example/");
            AddTranslatorToList("Czech by:", "Tomas Novak (tomas.n@mail.example)", "mailto:tomas.n@mail.example");
            AddTranslatorToList("Turkish by:", "Emre (emre@mail.example)", "mailto:emre@mail.example");
            AddTranslatorToList("Hungarian by:", "Bence (bence@mail.example)", "mailto:bence@mail.example");
            AddTranslatorToList("Polish by:", "Marek (marek@mail.example)", "mailto:marek@mail.example");
            AddTranslatorToList("Polish(2) by:", "Ola (ola@mail.example)", "mailto:ola@mail.example");
            AddTranslatorToList("Catalan by:", "Jordi (jordi@mail.example)", "mailto:jordi@mail.example");
            AddTranslatorToList("Arabic by:", "Samir Haddad (samir.h@mail.example)", "mailto:samir.h@mail.example");
            AddTranslatorToList("Danish by:", "Mads (http://mads.example)", "http://mads.example");
            AddTranslatorToList("Dutch by:", "J. de Vries", "");
            AddTranslatorToList("Korean by:", "Minho Park (minho.p@mail.example)", "mailto:minho.p@mail.example");

            // Shuffling comes before building the controls, so the on-screen rows follow the
            // shuffled order.
            ShuffleTranslators();
            BuildTranslatorControls();
        }

        /// <summary>
        /// Fisher–Yates shuffle in place: with 16 entries the first pass has n = 15 and picks k
        /// from 0 to 15, then swaps entries k and 15, so the last slot is fixed first and the range
        /// shrinks by one each pass.
        /// </summary>
        private void ShuffleTranslators()
        {
            var rand = new Random();

            var n = m_tlTranslators.Count;

            while (n > 1)
            {
                n--;

                var k = rand.Next(n + 1);

                var value = m_tlTranslators[k];

                m_tlTranslators[k] = m_tlTranslators[n];

                m_tlTranslators[n] = value;
            }
        }

        private void AddTranslatorToList(string sLanguage, string sDisplayName, string sLink)
        {
            m_tlTranslators.Add(new Translator { Language = sLanguage, DisplayName = sDisplayName, Link = sLink });
        }

        private void BuildTranslatorControls()
        {
            var iTab = 0;

            // Each row takes two tab stops and one vertical step, so row 2 gets TabIndex 4 for the
            // language label and 5 for the link, at y = CalcDPIValue(11) + 2 * CalcDPIValue(23).
            for (var i = 0; i < m_tlTranslators.Count; i++)
            {
                var tLblLanguage = new Label
                {
                    AutoSize = true,
                    Font = new Font("Microsoft Sans Serif", 9f),
                    Location = new Point(m_tOptions.CalcDPIValue(10), m_tOptions.CalcDPIValue(11) + i * m_tOptions.CalcDPIValue(23)),
                    Name = "LblLanguage" + i,
                    Size = new Size(m_tOptions.CalcDPIValue(64), m_tOptions.CalcDPIValue(15)),
                    TabIndex = iTab,
                    Text = m_tlTranslators[i].Language
                };

                PnlTranslations.Controls.Add(tLblLanguage);

                iTab += 1;

                // Tag carries the link target so that the shared double-click handler can read it
                // from the sender alone.
                var tLblDisplayName = new LinkLabel
                {
                    AutoSize = true,
                    ContextMenuStrip = PopInfo,
                    Font = new Font("Microsoft Sans Serif", 9f),
                    Location = new Point(m_tOptions.CalcDPIValue(104), m_tOptions.CalcDPIValue(11) + i * m_tOptions.CalcDPIValue(23)),
                    Name = "LlbTranslator" + i,
                    Size = new Size(m_tOptions.CalcDPIValue(242), m_tOptions.CalcDPIValue(15)),
                    TabIndex = iTab,
                    TabStop = true,
                    Text = m_tlTranslators[i].DisplayName,
                    Tag = m_tlTranslators[i].Link
                };

                tLblDisplayName.DoubleClick += LinkControl_DoubleClick;

                PnlTranslations.Controls.Add(tLblDisplayName);

                iTab += 1;
            }
        }

        /// <summary>
        /// Entries with an empty link, such as one shown without a target, are skipped. Any
        /// exception thrown while reading the tag or starting the process is caught and ignored, so
        /// a failed launch leaves the dialog as it was.
        /// </summary>
        private void LinkControl_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                var tLink = (string)((LinkLabel)sender).Tag;

                if (tLink != "")
                {
                    m_tOptions.StartProcess(tLink);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Each lookup pairs a key with the same English text the designer sets on that control.
        /// </summary>
        private void SetLanguage()
        {
            PopCopy.Text = m_tLanguage.EntryGetString("FrmInfo.PopCopy", "Copy");
            BtnOK.Text = m_tLanguage.EntryGetString("FrmInfo.BtnOK", "OK");
        }

        /// <summary>
        /// components owns PopInfo, which was created with the container, so disposing it here also
        /// releases the context menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// BtnOK has DialogResult.OK and is also the AcceptButton, so clicking it or pressing Enter
        /// closes a modally shown dialog with OK.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            PnlBackground = new System.Windows.Forms.Panel();
            PnlTranslations = new System.Windows.Forms.Panel();
            LblMail = new System.Windows.Forms.LinkLabel();
            PopInfo = new System.Windows.Forms.ContextMenuStrip(components);
            PopCopy = new System.Windows.Forms.ToolStripMenuItem();
            LblDorneNia = new System.Windows.Forms.LinkLabel();
            LblComment = new System.Windows.Forms.Label();
            LblCopyright = new System.Windows.Forms.Label();
            LblVersion = new System.Windows.Forms.Label();
            LblApplication = new System.Windows.Forms.Label();
            ImgIcon = new System.Windows.Forms.PictureBox();
            ImgDorneNia = new System.Windows.Forms.PictureBox();
            BtnOK = new System.Windows.Forms.Button();
            PnlBackground.SuspendLayout();
            PopInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ImgIcon).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ImgDorneNia).BeginInit();
            SuspendLayout();
            // 
            // PnlBackground
            // 
            PnlBackground.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            PnlBackground.BackColor = System.Drawing.Color.White;
            PnlBackground.Controls.Add(PnlTranslations);
            PnlBackground.Controls.Add(LblMail);
            PnlBackground.Controls.Add(LblDorneNia);
            PnlBackground.Controls.Add(LblComment);
            PnlBackground.Controls.Add(LblCopyright);
            PnlBackground.Controls.Add(LblVersion);
            PnlBackground.Controls.Add(LblApplication);
            PnlBackground.Controls.Add(ImgIcon);
            PnlBackground.Controls.Add(ImgDorneNia);
            PnlBackground.Location = new System.Drawing.Point(0, 0);
            PnlBackground.Name = "PnlBackground";
            PnlBackground.Size = new System.Drawing.Size(615, 397);
            PnlBackground.TabIndex = 2;
            // 
            // PnlTranslations
            // 
            PnlTranslations.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            PnlTranslations.AutoScroll = true;
            PnlTranslations.Location = new System.Drawing.Point(188, 148);
            PnlTranslations.Name = "PnlTranslations";
            PnlTranslations.Size = new System.Drawing.Size(424, 241);
            PnlTranslations.TabIndex = 7;
            // 
            // LblMail
            // 
            LblMail.AutoSize = true;
            LblMail.ContextMenuStrip = PopInfo;
            LblMail.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            LblMail.Location = new System.Drawing.Point(3, 182);
            LblMail.Name = "LblMail";
            LblMail.Size = new System.Drawing.Size(144, 15);
            LblMail.TabIndex = 6;
            LblMail.TabStop = true;
            LblMail.Text = "info@vendor.example";
            LblMail.DoubleClick += LblMail_DoubleClick;
            // 
            // PopInfo
            // 
            PopInfo.ImageScalingSize = new System.Drawing.Size(20, 20);
            PopInfo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { PopCopy });
            PopInfo.Name = "PopInfo";
            PopInfo.Size = new System.Drawing.Size(103, 26);
            // 
            // PopCopy
            // 
            PopCopy.Name = "PopCopy";
            PopCopy.Size = new System.Drawing.Size(102, 22);
            PopCopy.Text = "Copy";
            PopCopy.Click += PopCopy_Click;
            // 
            // LblDorneNia
            // 
            LblDorneNia.AutoSize = true;
            LblDorneNia.ContextMenuStrip = PopInfo;
            LblDorneNia.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            LblDorneNia.Location = new System.Drawing.Point(3, 159);
            LblDorneNia.Name = "LblDorneNia";
            LblDorneNia.Size = new System.Drawing.Size(142, 15);
            LblDorneNia.TabIndex = 5;
            LblDorneNia.TabStop = true;
            LblDorneNia.Text = "www.vendor.example";
            LblDorneNia.DoubleClick += LblDorneNia_DoubleClick;
            // 
            // LblComment
            // 
            LblComment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            LblComment.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            LblComment.ForeColor = System.Drawing.Color.DimGray;
            LblComment.Location = new System.Drawing.Point(196, 91);
            LblComment.Name = "LblComment";
            LblComment.Size = new System.Drawing.Size(414, 54);
            LblComment.TabIndex = 4;
            LblComment.Text = "Alternate Memo is member of the DorneNia family. This program is freeware.";
            // 
            // LblCopyright
            // 
            LblCopyright.AutoSize = true;
            LblCopyright.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            LblCopyright.Location = new System.Drawing.Point(196, 72);
            LblCopyright.Name = "LblCopyright";
            LblCopyright.Size = new System.Drawing.Size(172, 15);
            LblCopyright.TabIndex = 3;
            LblCopyright.Text = "Copyright 2025 by Quaravik";
            // 
            // LblVersion
            // 
            LblVersion.AutoSize = true;
            LblVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            LblVersion.Location = new System.Drawing.Point(196, 49);
            LblVersion.Name = "LblVersion";
            LblVersion.Size = new System.Drawing.Size(65, 15);
            LblVersion.TabIndex = 2;
            LblVersion.Text = "LblVersion";
            // 
            // LblApplication
            // 
            LblApplication.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            LblApplication.Location = new System.Drawing.Point(198, 8);
            LblApplication.Name = "LblApplication";
            LblApplication.Size = new System.Drawing.Size(404, 32);
            LblApplication.TabIndex = 1;
            LblApplication.Text = "Alternate Memo";
            // 
            // ImgIcon
            // 
            ImgIcon.Image = Resources.Memo;
            ImgIcon.Location = new System.Drawing.Point(6, 8);
            ImgIcon.Name = "ImgIcon";
            ImgIcon.Size = new System.Drawing.Size(32, 32);
            ImgIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            ImgIcon.TabIndex = 3;
            ImgIcon.TabStop = false;
            // 
            // ImgDorneNia
            // 
            ImgDorneNia.Image = Resources.DorneNia2k16;
            ImgDorneNia.Location = new System.Drawing.Point(6, 49);
            ImgDorneNia.Name = "ImgDorneNia";
            ImgDorneNia.Size = new System.Drawing.Size(160, 99);
            ImgDorneNia.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            ImgDorneNia.TabIndex = 2;
            ImgDorneNia.TabStop = false;
            // 
            // BtnOK
            // 
            BtnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            BtnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            BtnOK.Location = new System.Drawing.Point(252, 404);
            BtnOK.Name = "BtnOK";
            BtnOK.Size = new System.Drawing.Size(110, 26);
            BtnOK.TabIndex = 1;
            BtnOK.Text = "OK";
            BtnOK.UseVisualStyleBackColor = true;
            // 
            // FrmInfo
            // 
            AcceptButton = BtnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(614, 434);
            Controls.Add(BtnOK);
            Controls.Add(PnlBackground);
            Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmInfo";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Info";
            PnlBackground.ResumeLayout(false);
            PnlBackground.PerformLayout();
            PopInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)ImgIcon).EndInit();
            ((System.ComponentModel.ISupportInitialize)ImgDorneNia).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Every property starts as an empty string, which is the value LinkControl_DoubleClick
        /// tests for.
        /// </summary>
        public class Translator
        {
            public string Language { get; set; }
            public string DisplayName { get; set; }
            public string Link { get; set; }

            public Translator()
            {
                Language = "";
                DisplayName = "";
                Link = "";
            }
        }
    }
}
