/*
 * A find-and-replace dialog that works on a TextBox handed in by the host. A plain search runs
 * IndexOf on copies of the text, upper-cased when case is ignored. A regex search recomputes the
 * full match list on every step and walks it with an index. The host must call SetTextBoxCtrl
 * before any search and may call SetBuffers, whose arrays get the search and replace histories
 * back when the form closes. When FindNextDelegate is set, the Find next button hands the search
 * to the host; when FindResetDelegate is set too, so does the Find button. m_bFirstSearch decides
 * whether Enter in the search box starts over or continues.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text.RegularExpressions;


namespace Memo
{
    public partial class FrmFindReplace : Form
    {
        /********** delegates ******************************************/
        public delegate void                        FormIsClosed();
        /// <summary>
        /// The dialog passes itself, so a host handler can read GetFindText and call public members
        /// such as ShowNotFound or FindResetFirstStart; bAllowRestart mirrors the local FindNext
        /// flag.
        /// </summary>
        public delegate void                        ExternalFindNext(FrmFindReplace tFrmFind, bool bAllowRestart);
        public delegate void                        ExternalFindReset(FrmFindReplace tFrmFind);


        /********** constructor/ initialisation ************************/
        private ClassInit                               m_tLanguage                 = null;
        /// <summary>
        /// Used for the form colors, and by SetAsFindOnlyDialog to scale the reduced height.
        /// </summary>
        private ClassOptions                            m_tOptions                  = null;
        /// <summary>
        /// Regex matches from the last regex step, with m_iCurrentMatch as the position in them; -1
        /// means before the first match, because the index is incremented before use.
        /// </summary>
        private MatchCollection                         m_tMatches                  = null;
        private TextBox                                 m_tTextCtrl                 = null;
        /// <summary>
        /// These hold the caller's own arrays, not copies, so the writes made in
        /// FrmFindReplace_FormClosing land in the host's history arrays.
        /// </summary>
        private string[]                                m_saFindBuffer              = null;
        private string[]                                m_saReplaceBuffer           = null;
        /// <summary>
        /// Snapshot of the text taken in SetTextBoxCtrl; Cancel writes it back, which discards
        /// every replacement made since then.
        /// </summary>
        private string                                  m_sTextBefore               = null;
        /// <summary>
        /// Filled by SetLanguage and shown whenever a search finds nothing.
        /// </summary>
        private string                                  m_sMNotFound                = null;
        private int                                     m_iCurrentMatch             = 0;
        /// <summary>
        /// True until a search completes; typing in the search box sets it back to true, so Enter
        /// runs a fresh Find instead of Find next.
        /// </summary>
        private bool                                    m_bFirstSearch              = true;
        /// <summary>
        /// Public hooks the host may set after construction; the constructor clears them, so the
        /// local search is the default.
        /// </summary>
        public FormIsClosed                             CloseFormDelegate           = null;
        public ExternalFindNext                         FindNextDelegate            = null;
        public ExternalFindReset                        FindResetDelegate           = null;

        /// <summary>
        /// tOptions must be non-null, because its form colors are applied straight away; tLanguage
        /// is read by SetLanguage at the end.
        /// </summary>
        public FrmFindReplace(Font tFont, ClassInit tLanguage, ClassOptions tOptions)
        {
            // used for all windows form application from visual studio
            // initialize components 
            InitializeComponent();

            // set class main instances
            m_tLanguage             = tLanguage;
            m_tOptions              = tOptions;

            // set form-colors
            m_tOptions.m_tFormColors.AssignColorsToForm(this);
            
            Font                    = tFont;            
            m_tTextCtrl             = null;
            m_tMatches              = null;
            // Starts at -1, not at the field's 0, so the first regex step increments to match 0.
            m_iCurrentMatch         = -1;
            m_bFirstSearch          = true;
            m_saFindBuffer          = null;
            m_saReplaceBuffer       = null;
            CloseFormDelegate       = null;            
            FindNextDelegate        = null;
            FindResetDelegate       = null;

            // set language
            SetLanguage();
        }

        /********** public methods *************************************/
        public void SetTextBoxCtrl(TextBox tTextCtrl)
        {
            // determine textbox-control to search in
            m_tTextCtrl             = tTextCtrl;
            // tTextCtrl must not be null, since its text is read at once for the Cancel snapshot.
            m_sTextBefore           = tTextCtrl.Text;
        }

        /// <summary>
        /// Call this once, before the form closes, for the histories to be saved.
        /// </summary>
        public void SetBuffers(ref string[] saFindBuffer, ref string[] saReplaceBuffer)
        {
            // assign buffers
            m_saFindBuffer          = saFindBuffer;
            m_saReplaceBuffer       = saReplaceBuffer;

            // assign search-buffer to textbox for search and replace
            if (m_saFindBuffer != null && m_saFindBuffer.Length > 0)
            {
                // The first history entry becomes the current search text, even if it is empty.
                CbbFind.Text        = m_saFindBuffer[0];

                for (int iBfr = 0; iBfr < m_saFindBuffer.Length; iBfr++)
                {
                    // Null and empty entries are skipped, so item positions can differ from array
                    // positions; on close the items are written back packed from index 0.
                    if (m_saFindBuffer[iBfr] != null && m_saFindBuffer[iBfr] != "")
                        CbbFind.Items.Add(m_saFindBuffer[iBfr]);
                }
            }

            if (m_saReplaceBuffer != null && m_saReplaceBuffer.Length > 0)
            {
                for (int iBfr = 0; iBfr < m_saReplaceBuffer.Length; iBfr++)
                {
                    if (m_saReplaceBuffer[iBfr] != null && m_saReplaceBuffer[iBfr] != "")
                        CbbReplace.Items.Add(m_saReplaceBuffer[iBfr]);
                }
            }
        }

        /// <summary>
        /// Assigning the text raises TextChanged, which sets m_bFirstSearch, so the next Enter
        /// starts a fresh search.
        /// </summary>
        public void SetFindText(string sFindText)
        {
            CbbFind.Text            = sFindText;
        }

        public string GetFindText()
        {
            return CbbFind.Text;
        }

        /// <summary>
        /// The hidden checkboxes keep their Checked state, so with the designer defaults a
        /// find-only search is plain and ignores case.
        /// </summary>
        public void SetAsFindOnlyDialog()
        {
            // set dialog as only-find-dialog
            ChkRegex.Visible        = false;
            ChkFindCaseSensitive.Visible = false;
            LblReplace.Visible      = false;
            CbbReplace.Visible      = false; 
            BtnReplace.Visible      = false;
            BtnReplaceAll.Visible   = false;

            // The outer height is set to 168, passed through m_tOptions.CalcDPIValue, instead of
            // the designer's client height of 188.
            Height                  = m_tOptions.CalcDPIValue(168);
        }

        /// <summary>
        /// StartPosition becomes Manual before the null check, so even a null form drops the
        /// CenterParent start.
        /// </summary>
        public void CenterToForm(Form tForm)
        {
            // adjust form position and size
            StartPosition           = FormStartPosition.Manual;

            if (tForm == null)
                return;

            // Example: owner Left 100 and Width 800, dialog Width 530 gives Left = 100 + (800 -
            // 530) / 2 = 235; the division is integer.
            Left                    = tForm.Left + ((tForm.Width - Width) / 2);
            Top                     = tForm.Top + ((tForm.Height - Height) / 2);
        }

        /******** eventhandler *********************************************/
        private void FrmFindReplace_FormClosing(object sender, FormClosingEventArgs e)
        {
            // write combobox entries back to buffer
            if (m_saFindBuffer != null && m_saFindBuffer.Length > 0)
            {
                // Example: a buffer of length 5 and 3 items fills slots 0 to 2 and clears slots 3
                // and 4 to ""; items beyond the buffer length are dropped. The newest entries come
                // first, because the update methods insert at index 0.
                for (int iBfr = 0; iBfr < m_saFindBuffer.Length; iBfr++)
                {
                    if (iBfr >= CbbFind.Items.Count)
                    {
                        m_saFindBuffer[iBfr] = "";
                    }
                    else
                    {
                        m_saFindBuffer[iBfr] = CbbFind.Items[iBfr].ToString();
                    }
                }
            }

            // write combobox entries back to buffer
            if (m_saReplaceBuffer != null && m_saReplaceBuffer.Length > 0)
            {
                for (int iBfr = 0; iBfr < m_saReplaceBuffer.Length; iBfr++)
                {
                    if (iBfr >= CbbReplace.Items.Count)
                    {
                        m_saReplaceBuffer[iBfr] = "";
                    }
                    else
                    {
                        m_saReplaceBuffer[iBfr] = CbbReplace.Items[iBfr].ToString();
                    }
                }
            }

            // if requested - tell close
            if (CloseFormDelegate != null)
                CloseFormDelegate();
        }

        /// <summary>
        /// The host path needs both delegates; if only FindNextDelegate is set, Find falls back to
        /// the local reset and search.
        /// </summary>
        private void BtnFind_Click(object sender, EventArgs e)
        {
            // if requested - call external method

            if (FindNextDelegate != null && FindResetDelegate != null)
            {
                // The host is reset first, so the following find starts from the top.
                FindResetDelegate(this);
                FindNextDelegate(this, true);
                return;
            }

            // local search
            FindReset();            
            FindNext(true);
        }

        /// <summary>
        /// Unlike Find, this path needs only FindNextDelegate and does not reset, so the search
        /// continues from the current position.
        /// </summary>
        private void BtnFindNext_Click(object sender, EventArgs e)
        {
            // if requested - search in another form
            if (FindNextDelegate != null)
            {
                FindNextDelegate(this, true);
                return;
            }

            FindNext(true);
        }

        /// <summary>
        /// Regex mode is handed to FindNextRegEx. The plain search starts just after the current
        /// selection or caret and may wrap to the top once. It also moves the search text to the
        /// top of the history.
        /// </summary>
        public void FindNext(bool bAllowRestart)
        {
            // initialize params
            int iIdx                = -1;
            // Stays 0, so the search starts at the top, when nothing is selected and the caret is
            // at 0 or on the last character. It also stays 0 when the selection reaches the end of
            // the text.
            int iStart              = 0;

            // check valid parameters
            if (m_tTextCtrl == null || m_tTextCtrl.Text == "" || CbbFind.Text == "")
                return;

            try
            {
                // check for regex-search
                if (ChkRegex.Checked == true)
                {
                    FindNextRegEx(bAllowRestart);
                    return;
                }

                // get texts and case-filter
                string sText        = m_tTextCtrl.Text;
                string sFindText    = CbbFind.Text;

                // find text without regex
                // determine searchposition in text

                if (m_tTextCtrl.SelectionStart >= 0 && m_tTextCtrl.SelectionLength > 0 && m_tTextCtrl.SelectionStart + m_tTextCtrl.SelectionLength < m_tTextCtrl.Text.Length)
                {
                    // continue search at the end of the found text
                    iStart          = m_tTextCtrl.SelectionStart + m_tTextCtrl.SelectionLength;
                }
                else if (m_tTextCtrl.SelectionStart > 0 && m_tTextCtrl.SelectionLength == 0 && m_tTextCtrl.SelectionStart + 1 < m_tTextCtrl.Text.Length)
                {
                    // continue search from cursor position
                    iStart          = m_tTextCtrl.SelectionStart + 1;
                }
                               
                // Both copies are upper-cased only for comparing; the index found is applied to
                // the control's original text.
                if (ChkFindCaseSensitive.Checked == false)
                {
                    // convert to uppercase
                    sText       = sText.ToUpper();
                    sFindText   = sFindText.ToUpper();
                }

                // find text
                iIdx                = sText.IndexOf(sFindText, iStart);
                // Example: in "abcabc" with "abc" selected at 0, iStart is 3, the match at 3 gets
                // selected, and the next call starts at 6. That selection ends at the text's end,
                // so iStart falls back to 0.
                if (iIdx != -1)
                {
                    m_tTextCtrl.SelectionStart      = iIdx;
                    m_tTextCtrl.SelectionLength     = sFindText.Length;
                    m_tTextCtrl.ScrollToCaret();
                }
                else
                {
                    // check if the search should be redone
                    if (bAllowRestart == true)
                    {
                        // only restart if there are previous matches

                        if (iStart > 0)
                        {
                            // FindReset moves the caret to 0, so the repeated call has iStart 0.
                            FindReset();
                            FindNext(bAllowRestart);
                            return;
                        }
                    }

                    // The message comes only when no wrap-around follows, so the search from the
                    // top tells of a miss once and a match found there gets none. A search that
                    // already began at 0 does not restart, which ends the recursion.
                    ShowNotFound();
                }

                // update combobox
                UpdateFindCombobox();

                // doit only once
                m_bFirstSearch          = false;
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Public so a host doing the search through FindNextDelegate can show the same localized
        /// message.
        /// </summary>
        public void ShowNotFound()
        {
            // show info about result
            MessageBox.Show(m_sMNotFound);
        }

        /// <summary>
        /// The caret is ignored here: the position comes only from m_iCurrentMatch. The matches are
        /// recomputed on the current text each call, so an edit between steps shifts what that
        /// index points to.
        /// </summary>
        public void FindNextRegEx(bool bAllowRestart)
        {
            // initialize params
            int iIdx                = -1;

            // check valid parameters
            if (m_tTextCtrl == null || m_tTextCtrl.Text == "" || CbbFind.Text == "")
                return;

            try
            {                                             
                // get texts
                string sText        = m_tTextCtrl.Text;
                string sFindText    = CbbFind.Text;

                // IgnoreCase is applied to the pattern itself, so the regex mode does not
                // upper-case any text.
                if (ChkFindCaseSensitive.Checked == false)
                {
                    // search ignoring case
                    m_tMatches      = Regex.Matches(sText, sFindText, RegexOptions.IgnoreCase);
                }
                else
                {
                    // find text in case sensitive = default
                    m_tMatches      = Regex.Matches(sText, sFindText);
                }

                // check for no matches
                if (m_tMatches.Count == 0)
                {
                    // show info about abort
                    MessageBox.Show(m_sMNotFound);
                    // Resetting the index here makes a later search, after the text or pattern
                    // changes, begin again at the first match; this path returns before the
                    // history update.
                    m_tMatches      = null;
                    m_iCurrentMatch = -1;
                    return;
                }

                // check for next match
                m_iCurrentMatch++;

                // Example: with 3 matches, calls select matches 0, 1 and 2. The fourth call gets
                // index 3, which fails this test, so FindReset sets -1 and the repeated call
                // selects match 0. With no restart, nothing is selected and the history is still
                // updated.
                if (m_iCurrentMatch < m_tMatches.Count)
                {
                    // jump to match
                    iIdx            = m_tMatches[m_iCurrentMatch].Index;
                    if (iIdx != -1)
                    {
                        m_tTextCtrl.SelectionStart      = iIdx;
                        // The selection length comes from the matched value, which can differ from
                        // the pattern's length.
                        m_tTextCtrl.SelectionLength     = m_tMatches[m_iCurrentMatch].Value.Length;
                        m_tTextCtrl.ScrollToCaret();
                    }
                }
                else
                {
                    // check if the search should be redone
                    if (bAllowRestart == true)
                    {
                        FindReset();
                        FindNextRegEx(bAllowRestart);
                        return;
                    }
                }

                // update combobox
                UpdateFindCombobox();

                // doit only once
                m_bFirstSearch      = false;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// The selection is moved to 0 so the plain search restarts at the top; m_tTextCtrl must be
        /// non-null here.
        /// </summary>
        private void FindReset()
        {
            // reset matches and positions
            m_tTextCtrl.SelectionStart  = 0;
            m_tTextCtrl.SelectionLength = 0;
            m_tMatches                  = null;
            m_iCurrentMatch             = -1;
            FindResetFirstStart(true);
        }

        /// <summary>
        /// Public so a host search run through the delegates can mark a new start.
        /// </summary>
        public void FindResetFirstStart(bool bValue)
        {
            // set first start 
            m_bFirstSearch              = bValue;
        }

        /// <summary>
        /// Replaces whatever is selected, without checking that it matches the search text, and
        /// inserts the replacement literally, even in regex mode. It does not move on to the next
        /// match.
        /// </summary>
        private void BtnReplace_Click(object sender, EventArgs e)
        {
            // save selection data
            int iSelStart           = m_tTextCtrl.SelectionStart;
            int iSelLength          = m_tTextCtrl.SelectionLength;
            string sText            = m_tTextCtrl.Text;
            string sReplaceText     = CbbReplace.Text;

            // check valid parameters
            if (m_tTextCtrl == null || sText == "" || CbbFind.Text == "")
                return;

            // check for valid selected text
            if (iSelStart < 0 || iSelLength <= 0)
                return;

            // replace selected text
            sText                   = sText.Remove(iSelStart, iSelLength);
            // Example: "hello world" with 6 and 5 selected and replacement "there" gives "hello
            // there", then 6 and 5 are selected again.
            sText                   = sText.Insert(iSelStart, sReplaceText);
            // Assigning Text resets the selection, so it is saved above and restored below.
            m_tTextCtrl.Text        = sText;

            // restore selection
            m_tTextCtrl.SelectionStart  = iSelStart;
            m_tTextCtrl.SelectionLength = CbbReplace.Text.Length;
            m_tTextCtrl.ScrollToCaret();
            UpdateReplaceCombobox();
        }

        /// <summary>
        /// Every occurrence is replaced in a single pass on a copy of the text. The control is
        /// updated only if the text changed.
        /// </summary>
        private void BtnReplaceAll_Click(object sender, EventArgs e)
        {
            string sText            = m_tTextCtrl.Text;

            // check valid parameters
            if (m_tTextCtrl == null || sText == "" || CbbFind.Text == "")
                return;

            // replace all
            if (ChkRegex.Checked == false)
            {
                // string.Replace is case-sensitive, so it serves only the case-sensitive literal
                // mode.
                if (ChkFindCaseSensitive.Checked == true)
                {
                    // if search is case sensitive, replace all
                    sText           = sText.Replace(CbbFind.Text, CbbReplace.Text);
                }
                else
                {
                    // if search is not case sensitive
                    sText           = Regex.Replace(sText, Regex.Escape(CbbFind.Text), CbbReplace.Text.Replace("$", "$$"), RegexOptions.IgnoreCase);
                }
            }
            else
            {
                // An invalid pattern ends the replace without a change, as it ends FindNextRegEx.
                try
                {
                    // In regex mode the replacement text keeps its substitution syntax, so "$1"
                    // inserts the first group.
                    if (ChkFindCaseSensitive.Checked == true)
                    {
                        // if search is case sensitive, use regex
                        sText   = Regex.Replace(sText, CbbFind.Text, CbbReplace.Text);
                    }
                    else
                    {
                        // if search is not case sensitive, use regex
                        sText   = Regex.Replace(sText, CbbFind.Text, CbbReplace.Text, RegexOptions.IgnoreCase);
                    }
                }
                catch (ArgumentException)
                {
                    return;
                }
            }

            // assign text to textbox
            if (sText != m_tTextCtrl.Text)
            {
                // When nothing changed, the caret and histories are left as they were; otherwise
                // the caret goes to the end of the text.
                m_tTextCtrl.Text        = sText;
                m_tTextCtrl.SelectionStart  = m_tTextCtrl.Text.Length;
                m_tTextCtrl.SelectionLength = 0;
                m_tTextCtrl.ScrollToCaret();
                UpdateFindCombobox();
                UpdateReplaceCombobox();
            }
        }

        /// <summary>
        /// The form's CancelButton is this button, so Escape runs this handler too and restores the
        /// text. Closing the form any other way keeps the edits.
        /// </summary>
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            // Restore text
            if (m_tTextCtrl != null)
                m_tTextCtrl.Text    = m_sTextBefore;

            // close form
            Close();
        }

        /// <summary>
        /// Any change to the search text, typed or assigned by code, makes the next Enter run a
        /// fresh Find.
        /// </summary>
        private void CbbFind_TextChanged(object sender, EventArgs e)
        {
            // reset starting search indicator
            m_bFirstSearch          = true;
        }

        /// <summary>
        /// Enter starts a Find from the top on first use or after the text changed, and a Find next
        /// after that.
        /// </summary>
        private void CbbFind_KeyDown(object sender, KeyEventArgs e)
        {
            // check for enter key
            if (e.KeyData == Keys.Return)
            {
                if (m_bFirstSearch == true)
                {
                    // start find
                    BtnFind_Click(sender, e);
                }
                else
                {
                    // start find-next
                    BtnFindNext_Click(sender, e);
                }

                // prevent enter-key-sound
                e.Handled           = true;
                e.SuppressKeyPress   = true;
            }
        }

        /******** private methods ******************************************/
        private void UpdateFindCombobox()
        {
            // The search text moves to the top of the history. Example: items "b", "a", "c" with
            // value "a" become "a", "b", "c". Only the first duplicate is removed, and an empty
            // value is never added.
            string sValue           = CbbFind.Text;

            if (sValue == "")
                return;

            // check for doubles
            for (int iIdx = 0; iIdx < CbbFind.Items.Count; iIdx++)
            {
                if (CbbFind.Items[iIdx].ToString() == sValue)
                {
                    // remove double-entry
                    CbbFind.Items.RemoveAt(iIdx);
                    break;
                }                
            }            
            
            // add entry
            CbbFind.Items.Insert(0, sValue);
            // Text is assigned again after the item list changed, so the box still shows the
            // value.
            CbbFind.Text            = sValue;
        }

        /// <summary>
        /// Works the same way as UpdateFindCombobox, for the replacement history; it runs after
        /// Replace and after a Replace all that changed the text.
        /// </summary>
        private void UpdateReplaceCombobox()
        {
            // update the replace-text in combobox

            string sValue           = CbbReplace.Text;

            if (sValue == "")
                return;

            // check for doubles
            for (int iIdx = 0; iIdx < CbbReplace.Items.Count; iIdx++)
            {
                if (CbbReplace.Items[iIdx].ToString() == sValue)
                {
                    // remove double-entry
                    CbbReplace.Items.RemoveAt(iIdx);
                    break;
                }
            }

            // add entry
            CbbReplace.Items.Insert(0, sValue);
            CbbReplace.Text         = sValue;
        }

        /// <summary>
        /// Each label reads its language entry, with the given English text as fallback. The
        /// constructor calls it, and since it is public it can be called again to relabel an open
        /// dialog.
        /// </summary>
        public void SetLanguage()
        {
            // set language
            Text                    = m_tLanguage.EntryGetString("FrmFindReplace.Caption", "Find / replace");
            LblFind.Text            = m_tLanguage.EntryGetString("FrmFindReplace.LblFind", "Search for");
            BtnFind.Text            = m_tLanguage.EntryGetString("FrmFindReplace.BtnFind", "Find");
            BtnFindNext.Text        = m_tLanguage.EntryGetString("FrmFindReplace.BtnFindNext", "Find next");
            ChkFindCaseSensitive.Text   = m_tLanguage.EntryGetString("FrmFindReplace.ChkFindCaseSensitive", "Case sensitive");
            ChkRegex.Text           = m_tLanguage.EntryGetString("FrmFindReplace.ChkRegex", "RegEx");

            LblReplace.Text         = m_tLanguage.EntryGetString("FrmFindReplace.LblReplace", "Replace with");
            BtnReplace.Text         = m_tLanguage.EntryGetString("FrmFindReplace.BtnReplace", "Replace");
            BtnReplaceAll.Text      = m_tLanguage.EntryGetString("FrmFindReplace.BtnReplaceAll", "Replace all");
            BtnCancel.Text          = m_tLanguage.EntryGetString("FrmFindReplace.BtnCancel", "Cancel");

            // Must be set before any search, since both search paths show this message.
            m_sMNotFound            = m_tLanguage.EntryGetString("FrmFindReplace.m_sMNotFound", "Search entry not found.");
        }
    }
}
