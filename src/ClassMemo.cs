/*
 * Stores memo entries as rows of a four-column table inherited from ClassTable: type code, text,
 * timestamp string and binary payload. Text entries carry an empty payload, while image entries
 * hold the image encoded in the format chosen by its extension. UseBase64Strings selects which
 * byte-array accessor writes the payload column, and reading tries the other accessor when the
 * chosen one returns null. Timestamps are written with CMEMO_DATE_FORMAT, whose fixed-width,
 * largest-unit-first layout lets GetOldestEntryIndex find the oldest row by plain string
 * comparison.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using Memo;

namespace Memo
{
    public class ClassMemo : ClassTable
    {
        /// <summary>
        /// Zero-padded and year first, so string order matches time order for dates in this format.
        /// </summary>
        public static String CMEMO_DATE_FORMAT = "yyyy-MM-dd HH:mm:ss";
        public static String CMEMO_EXT_IMAGEJPG = ".JPG";
        public static String CMEMO_EXT_IMAGEPNG = ".PNG";
        public static String CMEMO_EXT_IMAGEGIF = ".GIF";
        public static String CMEMO_EXT_IMAGEBMP = ".BMP";

        /// <summary>
        /// Codes stored in the type column; the image codes pair with the extension constants
        /// below.
        /// </summary>
        public static int CMEMO_TYPE_TEXT = 0;
        public static int CMEMO_TYPE_IMAGEJPG = 1;
        public static int CMEMO_TYPE_IMAGEPNG = 2;
        public static int CMEMO_TYPE_IMAGEGIF = 3;
        public static int CMEMO_TYPE_IMAGEBMP = 4;

        public static int CMEMO_COL_TYPE = 0;
        public static int CMEMO_COL_TEXT = 1;
        public static int CMEMO_COL_DATE = 2;
        public static int CMEMO_COL_DATA = 3;

        /// <summary>
        /// Set to true by the constructor; GetEntry falls back to the other encoding, so rows
        /// written either way stay readable.
        /// </summary>
        public bool UseBase64Strings { get; set; }
        
        /// <summary>
        /// Derived as 3 + 1 = 4 columns.
        /// </summary>
        public static int CMEMO_COL_COUNT = CMEMO_COL_DATA + 1;

        /// <summary>
        /// Plain holder for one row; both constructors stamp the current local time.
        /// </summary>
        public class MemoEntry
        {
            public int Type { get; set; }
            public string Text{ get; set; }
            public string Date{ get; set; }
            public byte[] Data { get; set; }

            public MemoEntry()
            {
                Type = CMEMO_TYPE_TEXT;
                Text = "";
                Date = System.DateTime.Now.ToString(CMEMO_DATE_FORMAT);
                Data = new Byte[0];
            }

            /// <summary>
            /// A null Data becomes an empty array, so Data is never null after construction.
            /// </summary>
            public MemoEntry(int Type, string Text, byte[] Data)
            {
                this.Type = Type;
                this.Text = Text;
                this.Date = System.DateTime.Now.ToString(CMEMO_DATE_FORMAT);
                if (Data == null) this.Data = new Byte[0]; else this.Data = Data;
            }
        }

        public ClassMemo(String sCharset) : base(sCharset)
        {
            RedefineTable(CMEMO_COL_COUNT, 0);
            UseBase64Strings = true;
        }

        /// <summary>
        /// An index at or beyond the row count returns a fresh default entry: text type, empty
        /// text, current time.
        /// </summary>
        public MemoEntry GetEntry(int iIndex)
        {
            MemoEntry Retvalue = new MemoEntry();
            if (iIndex < GetRows())
            {
                Retvalue.Type = GetValueAsInt(CMEMO_COL_TYPE, iIndex);

                Retvalue.Text = GetValue(CMEMO_COL_TEXT, iIndex);
                Retvalue.Date = GetValue(CMEMO_COL_DATE, iIndex);
                if (UseBase64Strings)
                {
                    Retvalue.Data = GetValueAsByteArrayBase64(CMEMO_COL_DATA, iIndex);
                    if (Retvalue.Data == null)  Retvalue.Data = GetValueAsByteArray(CMEMO_COL_DATA, iIndex); //savety ...
                }
                else
                {
                    Retvalue.Data = GetValueAsByteArray(CMEMO_COL_DATA, iIndex);
                    if (Retvalue.Data == null) Retvalue.Data = GetValueAsByteArrayBase64(CMEMO_COL_DATA, iIndex); //savety ...
                }
            }

            return Retvalue;
        }

        /// <summary>
        /// Appends an empty row and fills it, so the return value comes from SetEntry on the new
        /// last index.
        /// </summary>
        public bool AddEntry(MemoEntry tEntry)
        {
            AddRows(1);
            return SetEntry(GetRows() - 1, tEntry);
        }

        public bool AddTextEntry(string sText)
        {
            AddRows(1);
            return SetTextEntry(GetRows() - 1, sText, "");
        }

        public bool AddImageEntry(string sText, Image tImage, string sImageExt)
        {
            AddRows(1);
            return SetImageEntry(GetRows() - 1, sText, "", tImage, sImageExt);
        }

        /// <summary>
        /// Returns false for an index at or beyond the row count and writes nothing then.
        /// </summary>
        public bool SetEntry(int iIndex, MemoEntry tEntry)
        {
            if (iIndex >= GetRows()) return false;

            SetValue(CMEMO_COL_TYPE, iIndex, tEntry.Type);
            SetValue(CMEMO_COL_TEXT, iIndex, tEntry.Text);
            SetValue(CMEMO_COL_DATE, iIndex, tEntry.Date);
            if (UseBase64Strings) SetValueAsByteArrayBase64(CMEMO_COL_DATA, iIndex, tEntry.Data);
            else  SetValueAsByteArray(CMEMO_COL_DATA, iIndex, tEntry.Data);

            return true;
        }

        /// <summary>
        /// An empty sDate keeps the current time set by the MemoEntry constructor.
        /// </summary>
        public bool SetTextEntry(int iIndex, string sText, string sDate)
        {
            MemoEntry Entry = new MemoEntry();

            Entry.Type = CMEMO_TYPE_TEXT;
            Entry.Text = sText;
            if( sDate != "" ) Entry.Date = sDate;

            return SetEntry(iIndex, Entry);
        }

        /// <summary>
        /// The extension is compared case-sensitively with the uppercase constants, so ".png",
        /// ".TIF" or anything unmatched is stored as PNG. The text gains the extension, for example
        /// "Photo [.JPG]".
        /// </summary>
        public bool SetImageEntry(int iIndex, string sText, string sDate, Image tImage, string sImageExt)
        {
            MemoEntry Entry = new MemoEntry();

             MemoryStream ms = new MemoryStream();

             Entry.Text = sText + " [" + sImageExt + "]";
            if (sDate != "") Entry.Date = sDate;

            if (sImageExt == CMEMO_EXT_IMAGEJPG)
            {
                Entry.Type = CMEMO_TYPE_IMAGEJPG;               
                tImage.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            else if (sImageExt == CMEMO_EXT_IMAGEGIF)
            {
                Entry.Type = CMEMO_TYPE_IMAGEGIF;
                tImage.Save(ms, System.Drawing.Imaging.ImageFormat.Gif);
            }
            else if (sImageExt == CMEMO_EXT_IMAGEBMP)
            {
                Entry.Type = CMEMO_TYPE_IMAGEBMP;
                tImage.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            }
            else
            {
                Entry.Type = CMEMO_TYPE_IMAGEPNG;
                tImage.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            }

            Entry.Data = ms.ToArray();
           
            return SetEntry(iIndex, Entry);
        }

        public bool RemoveAt(int iIndex)
        {
            if (iIndex >= GetRows()) return false;
            return DeleteRow(iIndex);
        }

        /// <summary>
        /// Returns the index that was removed, or -1 when there are no rows.
        /// </summary>
        public int RemoveOldestEntry()
        {
            int iRetVal = GetOldestEntryIndex();
            if (iRetVal < 0) return -1;
            RemoveAt(iRetVal);
            return iRetVal;
        }

        /// <summary>
        /// Linear scan with a strict less-than, so among equal timestamps the lowest index wins;
        /// returns -1 for an empty table.
        /// </summary>
        public int GetOldestEntryIndex()
        {
            if (GetRows() <= 0) return -1;
            
            int iRetVal = 0;
            String sTemp;
            String sOldestDate = GetValue(CMEMO_COL_DATE, 0);
            for (int i =0; i < GetRows(); i++)
            {
                sTemp = GetValue(CMEMO_COL_DATE, i);
                if (sTemp.CompareTo(sOldestDate) < 0)
                {
                    sOldestDate = sTemp;
                    iRetVal = i;
                }
            }

            return iRetVal;
        }

        public int GetItemCount()
        {
            return GetRows();
        }
    }
}
