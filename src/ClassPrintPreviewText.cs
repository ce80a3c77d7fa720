/*
 * Draws a paged, table-like print preview of coloured text lines onto a caller-supplied Graphics
 * surface whose pixel size is given at construction. The constructor sets defaults, and
 * SetParameters supplies the lines, title and flags; GetPageCount and DrawContent read the line
 * list, which only SetParameters assigns, so it must be called first. For each page, DrawHeader
 * draws the title, rule and optional "(page / count)" label. DrawContent then fills up to
 * CPPRV_LINECOUNT rows starting at a given row index and returns the index to start the next page
 * from. Font sizes scale with the surface height.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Memo {
    internal class ClassPrintPreviewText {
        private Graphics m_tGraphic;
        /// <summary>
        /// Each entry is the row text and its background colour; Color.Transparent means no
        /// background fill.
        /// </summary>
        private List<KeyValuePair<string, Color>> m_saLines;
        private int m_iGraphicWidth;
        private int m_iGraphicHeight;
        private string m_sTitle;
        private bool m_bAddPageNumbers;
        private bool m_bDrawBorder;
        private Font m_tFont;
        private Font m_tContentFont;
        /// <summary>
        /// One-based page number shown in the header label; SetCurrentPage keeps it within
        /// 1..GetPageCount().
        /// </summary>
        private int m_iCurrentPageIndex;

        /// <summary>
        /// 表示Dpi值
        /// </summary>
        private int m_iDPIValue;

        /// <summary>
        /// Rows per page; page counting, row height and the side margin (width / (40 - 20) = width
        /// / 20) all derive from it.
        /// </summary>
        public static int CPPRV_LINECOUNT = 40;
        /// <summary>
        /// Evaluated once when the type is initialized, so every instance gets the same timestamp
        /// as its default title.
        /// </summary>
        public static string CPPRV_TITLE_DEF = "" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        public static bool CPPRV_ADDPAGENUMBERS_DEF = false;
        public static bool CPPRV_DRAWBORDER_DEF = true;
        public static bool CPPRV_DRAWLINES_DEF = true;
        public static double CPPRV_FACTOR_DEF = 0.707442;
        public static float CPPRV_HEADER_FONT_PERC = 0.017f;
        public static float CPPRV_HEADERPAGES_FONT_PERC = 0.0156f;
        public static float CPPRV_CONTENT_FONT_PERC = 0.0111f;

        /// <summary>
        /// 表示預設Dpi值，通常Screen的Dpi為96
        /// </summary>
        public static int CPPRV_DEF_DPI = 96; //螢幕Dpi

        /// <summary>
        /// 建構式
        /// </summary>
        /// <param name="tFont">預覽用字體</param>
        /// <param name="tContentFont">內容字體</param>
        /// <param name="tGraphic">繪圖物件Graphic，一般從Window的OnPaint事件的e取得</param>
        /// <param name="iWidth">物件控制項寬度</param>
        /// <param name="iHeight">物件控制項高度</param>
        public ClassPrintPreviewText(Font tFont, Font tContentFont, ref Graphics tGraphic, int iWidth,
                                     int iHeight) {
            this.m_tFont = tFont;
            this.m_tContentFont = tContentFont;
            this.m_tGraphic = tGraphic;
            this.m_iGraphicWidth = iWidth;
            this.m_iGraphicHeight = iHeight;
            this.m_sTitle = CPPRV_TITLE_DEF;
            this.m_bAddPageNumbers = CPPRV_ADDPAGENUMBERS_DEF;
            this.m_bDrawBorder = CPPRV_DRAWBORDER_DEF;
            this.m_iCurrentPageIndex = 1;
            // Only this constructor initializes the DPI; non-positive values are not possible here
            // because the default is used.
            this.m_iDPIValue = CPPRV_DEF_DPI;
        }

        /// <summary>
        /// 建構式
        /// </summary>
        /// <param name="tFont">預覽用字體</param>
        /// <param name="tContentFont">內容字體</param>
        /// <param name="tGraphic">繪圖物件Graphic，一般從Window的OnPaint事件的e取得</param>
        /// <param name="iWidth">物件控制項寬度</param>
        /// <param name="iHeight">物件控制項高度</param>
        public ClassPrintPreviewText(Font tFont, Font tContentFont, Graphics tGraphic, int iWidth, int iHeight) {
            this.m_tFont = tFont;
            this.m_tContentFont = tContentFont;
            this.m_tGraphic = tGraphic;
            this.m_iGraphicWidth = iWidth;
            this.m_iGraphicHeight = iHeight;
            this.m_sTitle = CPPRV_TITLE_DEF;
            this.m_bAddPageNumbers = CPPRV_ADDPAGENUMBERS_DEF;
            this.m_bDrawBorder = CPPRV_DRAWBORDER_DEF;
            this.m_iCurrentPageIndex = 1;
        }

        /// <summary>
        /// 設定參數
        /// </summary>
        /// <param name="saLines">傳入欲顯示的內容關鍵字串列表</param>
        /// <param name="sTitle">顯示標題</param>
        /// <param name="bAddPageNumbers">顯示頁碼</param>
        /// <param name="bDrawBorder">一般為true，創造表格</param>
        public void SetParameters(List<KeyValuePair<string, Color>> saLines, String sTitle, bool bAddPageNumbers,
                                  bool bDrawBorder) {
            this.m_saLines = saLines;
            this.m_sTitle = sTitle;
            this.m_bAddPageNumbers = bAddPageNumbers;
            this.m_bDrawBorder = bDrawBorder;
        }

        /// <summary>
        /// 外部控制項調整DPI
        /// </summary>
        /// <param name="iDPIValue">傳入欲修改的Dpi值，若為零則回到預設值CPPRV_DEF_DPI</param>
        public void SetDPIValue(int iDPIValue) {
            this.m_iDPIValue = iDPIValue;

            // Zero or negative input falls back to the 96 DPI default.
            if (this.m_iDPIValue <= 0) {
                this.m_iDPIValue = CPPRV_DEF_DPI;
            }
        }

        /// <summary>
        /// 計算Dpi值
        /// </summary>
        /// <param name="iOriginValue">需要計算的數值</param>
        /// <returns>回傳計算完畢的Dpi數值</returns>
        public int CalcDPIValue(int iOriginValue) {
            int iResult;

            // Only scales up: 144 DPI turns 10 into 10*144/96 = 15, while 96 or lower returns the
            // value unchanged; integer division truncates.
            if (this.m_iDPIValue > CPPRV_DEF_DPI) {
                iResult = ((iOriginValue * this.m_iDPIValue) / CPPRV_DEF_DPI);
            } else {
                iResult = iOriginValue;
            }

            return iResult;
        }

        public int GetPageCount() {
            int iIndex = 0;
            int iResult = 1;

            // Yields ceil(count / 40) with a minimum of 1: 0 lines gives 1, 80 gives 2, 81 gives
            // 3.
            while (m_saLines.Count > iIndex + CPPRV_LINECOUNT) {
                iIndex += CPPRV_LINECOUNT;
                iResult += 1;
            }

            return iResult;
        }

        public int GetCurrentPage() {
            return this.m_iCurrentPageIndex;
        }

        public void SetCurrentPage(int iPage) {
            // Out-of-range requests reset to page 1 rather than clamping to the last page.
            if (iPage < 1 || iPage > GetPageCount()) {
                this.m_iCurrentPageIndex = 1;
            } else {
                this.m_iCurrentPageIndex = iPage;
            }
        }

        /// <summary>
        /// 畫標題
        /// </summary>
        public void DrawHeader() {
            int iStrWidth; // 字串寬度

            // 以螢幕寬高基準為框架
            int iFactor = 17; // 畫出寬與高的比例
            // For an 800-pixel-wide surface this is 800 / 20 = 40 pixels of margin on each side.
            int iOffset = (this.m_iGraphicWidth) / (CPPRV_LINECOUNT - 20); // 表格左右兩側預留空間

            string sDrawStr; // 暫存每次欲印入圖表的字串
            Point start; // 畫筆劃登場位置
            Point end; // 畫筆劃結束位置
            Font font;
            Brush brush; // 畫筆使用
            Pen pen; // 畫筆使用
            SizeF szType;
            float fFontSize;

            //Header
            fFontSize = (this.m_iGraphicHeight * CPPRV_HEADER_FONT_PERC);

            // Title size is 1.7% of the surface height in pixels; a 600-pixel height gives about
            // 10.2 px.
            font = new Font(this.m_tFont.Name, fFontSize, this.m_tFont.Style, GraphicsUnit.Pixel);
            brush = new SolidBrush(Color.Black);
            pen = new Pen(brush);

            sDrawStr = this.m_sTitle;
            szType = m_tGraphic.MeasureString(sDrawStr, font); //取得該字串畫出來的寬度（配合繪圖物件）

            iStrWidth = (int) szType.Width;
            // Centred horizontally, with its top one font height above the header baseline at
            // height / 17.
            this.m_tGraphic.DrawString(sDrawStr, font, brush, (this.m_iGraphicWidth - iStrWidth) / 2,
                                       (this.m_iGraphicHeight / iFactor) - font.Height);

            // Rule under the title sits one margin below height / 17 and spans between the two
            // side margins.
            start = new Point(iOffset, this.m_iGraphicHeight / iFactor + iOffset);
            end = new Point(this.m_iGraphicWidth - iOffset, this.m_iGraphicHeight / iFactor + iOffset);
            this.m_tGraphic.DrawLine(pen, start, end);

            if (this.m_bAddPageNumbers == true) {
                fFontSize = (this.m_iGraphicHeight * CPPRV_HEADERPAGES_FONT_PERC);
                Font tTitleFont = font;
                // The page label uses the smaller 1.56% height font; the title font is disposed
                // once it has been replaced.
                font = new Font(this.m_tFont.Name, fFontSize, font.Style, GraphicsUnit.Pixel);
                tTitleFont.Dispose();

                // Reads GetPageCount, so the line list must already be set when page numbers are
                // on.
                sDrawStr = "(" + m_iCurrentPageIndex.ToString() + " / " + GetPageCount().ToString() + ")";
                szType = m_tGraphic.MeasureString(sDrawStr, font); //取得該字串畫出來的寬度（配合繪圖物件）

                iStrWidth = (int) szType.Width;

                // Right-aligned to the right margin, raised 2 * (height / 45) above the header
                // baseline.
                this.m_tGraphic.DrawString(sDrawStr, font, brush, (this.m_iGraphicWidth - iOffset - iStrWidth),
                                           (this.m_iGraphicHeight / iFactor) - 2*(m_iGraphicHeight/45));
            }

            // Releases whichever font is current, either the title font or its page-label
            // replacement.
            font.Dispose();
            pen.Dispose();
            brush.Dispose();
        }

        /// <summary>
        /// 畫內容表
        /// </summary>
        /// <param name="iStartRow">本頁起始的資料索引</param>
        /// <returns>下一個尚未畫出的資料索引</returns>
        public int DrawContent(int iStartRow) {
            // Content starts at height / 12, lower than the header's height / 17, which leaves
            // room for the header and its rule.
            int iFactor = 12;
            int iOffset = (this.m_iGraphicWidth) / (CPPRV_LINECOUNT - 20);
            int iStrPosX; // X軸印入位置
            int iStrPosY; // Y軸印入位置
            int iStrWidth; // 字串寬度
            int iRowIndex; // 字串串列的資料索引
            int iRowHeight; // 每列高度
            int iLineIndex; // 本頁的列索引
            int iLeftHeight = m_iGraphicHeight;
            bool bLastPage = false;

            double dFactor = 100.0;

            String szDrawStr;
            Point start; // 畫筆劃登場位置
            Point end; // 畫筆劃結束位置
            Rectangle r;
            Rectangle r1;
            Font font;
            Brush brush;
            Pen pen;
            StringFormat fs = new StringFormat();

            //設定字串修剪：若字串過長則改為...呈現
            fs.Trimming = StringTrimming.EllipsisCharacter;

            //計算每行高度：切割成行數格
            iLeftHeight = iLeftHeight - (m_iGraphicHeight / iFactor + 2 * iOffset);
            // Row height is what remains after the top area and two margins, split into 40 rows;
            // height 600 and width 800 give (600 - (50 + 80)) / 40 = 11 pixels.
            iLeftHeight = iLeftHeight / CPPRV_LINECOUNT;

            iRowHeight = iLeftHeight;

            // Table frame: with the numbers above, it sits at x 40, y 90, and is 720 wide and 440
            // tall.
            r = new Rectangle(iOffset, m_iGraphicHeight / iFactor + iOffset, m_iGraphicWidth - 2 * iOffset,
                              iRowHeight * CPPRV_LINECOUNT);

            font = GetContentFont();

            brush = new SolidBrush(Color.Black);
            pen = new Pen(Color.Black);

            iRowIndex = iStartRow;

            for (iLineIndex = 0; iLineIndex < CPPRV_LINECOUNT; iLineIndex++) {
                iStrPosX = iOffset;
                // Rows step by r.Height / 40 and start 1 pixel below their grid line.
                iStrPosY = r.Top + iLineIndex*(r.Height/CPPRV_LINECOUNT) + 1;
                iStrPosX++; // +1為了與頭頸線有點距離

                szDrawStr = this.m_saLines[iRowIndex].Key;
                // dFactor is 100, so each row spans the full table width.
                iStrWidth = (int) (dFactor*r.Width/100);

                //畫背景色
                if (this.m_saLines[iRowIndex].Value != Color.Transparent) {
                    // Rows with a background colour are filled across the full row height before
                    // their text is drawn.
                    r1 = new Rectangle(iStrPosX, iStrPosY, iStrWidth, iRowHeight);
                    using (SolidBrush tRowBrush = new SolidBrush(this.m_saLines[iRowIndex].Value))
                        this.m_tGraphic.FillRectangle(tRowBrush, r1);
                }

                //畫內容
                this.m_tGraphic.DrawString(szDrawStr, font, brush,
                                           new Rectangle(iStrPosX, iStrPosY, iStrWidth,
                                                         (int) Math.Ceiling(font.Size*1.3)), fs);

                // iStartRow must be a valid index: an empty list, or a start at or past its end,
                // makes the list indexer above throw.
                iRowIndex++;
                // On running out of lines the loop breaks, leaving iLineIndex at the last drawn
                // row and marking this page as the last.
                if (iRowIndex >= this.m_saLines.Count) {
                    bLastPage = true;
                    break;
                }
            }

            iStrPosX = iOffset;
            // Draws the left border at the margin and the right border at r.Right, each over the
            // full table height.
            for (int j = 0; j <= 1; j++) {
                if (j == 1) {
                    iStrPosX = r.Right;
                }
                iStrPosY = r.Top;

                start = new Point(iStrPosX, iStrPosY);
                iStrPosY = r.Bottom;
                end = new Point(iStrPosX, iStrPosY);
                if (this.m_bDrawBorder) {
                    this.m_tGraphic.DrawLine(pen, start, end);
                }

                iStrWidth = (int) (dFactor*r.Width/100);
                iStrPosX = iStrPosX + iStrWidth;
            }

            for (int i = 0; i <= CPPRV_LINECOUNT; i++) {
                iStrPosX = iOffset;
                iStrPosY = r.Top + i*(r.Height/CPPRV_LINECOUNT);

                start = new Point(iStrPosX, iStrPosY);
                iStrPosX = m_iGraphicWidth - iOffset;
                end = new Point(iStrPosX, iStrPosY);

                // Horizontal lines are only drawn at the top, at the bottom, and under the last
                // data row where i + iStartRow equals the line count.
                if (i == 0 || i == CPPRV_LINECOUNT || i + iStartRow == m_saLines.Count) {
                    if (this.m_bDrawBorder) {
                        this.m_tGraphic.DrawLine(pen, start, end);
                    }
                }
            }

            // On the last page, a white box erases everything below the last drawn row, including
            // the side borders and the bottom line.
            if (bLastPage) {
                // It starts 1 pixel under the row-end line at (iLineIndex + 1) rows, so that line
                // stays visible, and it is 2 pixels wider than the table to cover both borders.
                r = new Rectangle(iOffset - 1,
                                  m_iGraphicHeight / iFactor + iOffset + (iLineIndex + 1)*iRowHeight + 1,
                                  m_iGraphicWidth - 2 * iOffset + 2,
                                  iRowHeight * (CPPRV_LINECOUNT - iLineIndex) + 1);

                using (SolidBrush tWhite = new SolidBrush(Color.White))
                    this.m_tGraphic.FillRectangle(tWhite, r);
            }

            fs.Dispose();
            font.Dispose();
            brush.Dispose();
            pen.Dispose();

            // Returns the index after the last drawn row; after the last page this equals the line
            // count.
            return iRowIndex;
        }

        /// <summary>
        /// 取內容字體
        /// 字體大小為m_iGraphicHeight * CPPRV_CONTENT_FONT_PERC
        /// </summary>
        /// <returns>內容字體</returns>
        public Font GetContentFont() {
            float fFontSize;

            fFontSize = (this.m_iGraphicHeight*CPPRV_CONTENT_FONT_PERC);

            // Size is 1.11% of the surface height in pixels; each call returns a new Font the
            // caller must dispose, as DrawContent does.
            return new Font(m_tContentFont.Name, fFontSize, m_tContentFont.Style, GraphicsUnit.Pixel);
        }
    }
}
