/*
 * Keeps a settings document as one string of name/value entries, written either as XML elements or
 * as INI-style name="value" lines, and moves it to and from strings and files. Writes append text
 * to m_sXMLData through AddString, indented by the current sub-entry depth, while the Set methods
 * replace the first matching entry in place through DeleteString. Reads scan the same string with
 * IndexOf, and each successful find stores the position after the closing marker in m_iSearchPos,
 * where the GetNext methods resume. In XML style the stored text is only the body: SaveToString
 * wraps it in a declaration line and a root element named by the file type, and LoadFromString
 * strips them again.
 */
using System;
using System.Text;
using System.IO;
using System.Globalization;

namespace Memo
{
    public class ClassInit
    {
        /// <summary>
        /// Fixed at construction; it selects the markers used by every add, find and delete.
        /// </summary>
        private bool m_bXMLStyle;
        private String m_sFileType;
        /// <summary>
        /// Head and tail are rebuilt by SetFileType and stay empty in INI style.
        /// </summary>
        private String m_sXMLHead;
        private String m_sXMLTail;
        /// <summary>
        /// Body text only, without head or tail; every entry operation reads or rewrites this
        /// string.
        /// </summary>
        private String m_sXMLData;
        /// <summary>
        /// Empty means file reads and writes use the system default encoding.
        /// </summary>
        private String m_sCharSet;
        /// <summary>
        /// Depth of SubEntryBegin calls not yet closed by SubEntryEnd; it sets the indentation and
        /// the nesting limit.
        /// </summary>
        private int m_iSubEntryCount;
        /// <summary>
        /// Index just past the closing marker of the last entry found; Clear resets it to 0.
        /// </summary>
        private int m_iSearchPos;
        public static String CINIT_XMLHEAD = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";
        public static String CINIT_DEFAULTTYPE = "InitFile";
        public static String CINIT_TABSPACE = "  ";
        public static String CINIT_LINEFEED = "\r\n";
		public static String CINIT_CHARSET_DEF = "utf-8";  //Encoding UTF-8, "iso-8859-1"

        /// <summary>
        /// Nesting limit for XML style only; INI style allows one level.
        /// </summary>
        public static int CINIT_MAX_SUBENTRIES = 100;
        /// <summary>
        /// An unknown charset name is not an error here: SetCharset stores an empty name, which
        /// later selects the system encoding.
        /// </summary>
        public ClassInit( bool bXMLStyle, String sCharset )
        {
            m_bXMLStyle = bXMLStyle;
            if( bXMLStyle )
            {
                m_sXMLHead = CINIT_XMLHEAD + CINIT_LINEFEED + "<" + CINIT_DEFAULTTYPE + ">" + CINIT_LINEFEED;
                m_sXMLTail = "</" + CINIT_DEFAULTTYPE + ">" + CINIT_LINEFEED;
            }
            else
            {
                m_sXMLHead = "";
                m_sXMLTail = "";
            }
            m_sXMLData = "";
            m_sFileType = CINIT_DEFAULTTYPE;
            m_iSearchPos = 0;
            m_iSubEntryCount = 0;
            SetCharset( sCharset );
        }

        /// <summary>
        /// In INI style the call is ignored, so GetFileType keeps returning an empty string.
        /// </summary>
        public void SetFileType( String sFileType )
        { 
            if( m_bXMLStyle )
            {
                m_sFileType = sFileType;
                m_sXMLHead = CINIT_XMLHEAD + CINIT_LINEFEED + "<" + m_sFileType + ">" + CINIT_LINEFEED;
                m_sXMLTail = "</" + m_sFileType + ">" + CINIT_LINEFEED;
            }
        }
        public String GetFileType()
        {
            if( m_bXMLStyle )
                return m_sFileType;
            else
                return "";
        }

        /// <summary>
        /// Any exception from the lookup, such as for an unknown name, leaves the charset empty
        /// instead of reaching the caller.
        /// </summary>
        public void SetCharset( String sCharset )
        { 
             try
            {
                Encoding.GetEncoding(sCharset);
                m_sCharSet = sCharset;
            }
            catch
            {
                m_sCharSet = ""; //use the encoding of the system as fallback
            }
        }

        public String GetCharset() 
        { 
            return m_sCharSet;
        }

        /// <summary>
        /// Only IOException is turned into false; other exceptions from File.WriteAllText reach the
        /// caller.
        /// </summary>
        public bool SaveToFile( String sFileName, bool bUseDefaultCharset )
        {
            String sData;
            bool bRetVal = true;
            sData = SaveToString();
            try
            {
                if (bUseDefaultCharset || m_sCharSet == "")
                    File.WriteAllText(sFileName, sData);
                else
                    File.WriteAllText(sFileName, sData, Encoding.GetEncoding(m_sCharSet));
            }
            catch (IOException)
            {
                bRetVal = false;
            }
            
            return bRetVal;
        }

        /// <summary>
        /// For example, in XML style with body "  &lt;A&gt;1&lt;/A&gt;\r\n" the result is the
        /// declaration line, "&lt;InitFile&gt;\r\n", that body and "&lt;/InitFile&gt;\r\n"; in INI
        /// style it is the body alone.
        /// </summary>
        public String SaveToString()
        {
            String sData = "";

            if (m_bXMLStyle)
                sData = m_sXMLHead;

            if (m_sXMLData.Length > 0)
                sData += m_sXMLData;

            if (m_bXMLStyle)
                sData += m_sXMLTail;

            return sData;
        }

        /// <summary>
        /// On any read exception it returns false and the current body is left untouched; otherwise
        /// the text is parsed by LoadFromString.
        /// </summary>
        public bool LoadFromFile( String sFileName, bool bUseDefaultCharset )
        {
            bool bRetVal = true;
            String sData = "";
            try
            {
                if (bUseDefaultCharset || m_sCharSet == "")
                    sData = File.ReadAllText(sFileName);
                else
                    sData = File.ReadAllText(sFileName,  Encoding.GetEncoding(m_sCharSet));
            }
            catch
            {
                bRetVal = false;
            }
            if (!bRetVal) return false;
            return LoadFromString(sData);
        }
        /// <summary>
        /// XML example: "&lt;?xml ...?&gt;\r\n&lt;Cfg&gt;\r\n&lt;A&gt;1&lt;/A&gt;\r\n&lt;/Cfg&gt;"
        /// sets the file type to "Cfg" and the body to "&lt;A&gt;1&lt;/A&gt;\r\n". m_iSearchPos is
        /// not reset here, so callers that use GetNext methods may want Clear first.
        /// </summary>
        public bool LoadFromString( String sData )
        {
            String sType;
            int iStart, iEnd;
            iStart = -1;
            iEnd = -1;
            if( m_bXMLStyle )
            {
                iStart = sData.IndexOf("?>", 0);
                if (iStart != -1)
                {
                    iStart = sData.IndexOf("<", iStart);
                    if (iStart != -1) iEnd = sData.IndexOf(">", iStart);
                }
                // Without a declaration end or a root tag the type falls back to the default and
                // the old body is kept.
                if ((iStart == -1) || (iEnd == -1))
                {
                    SetFileType(CINIT_DEFAULTTYPE);
                    return false;
                }
                iStart++;
                sType = sData.Substring(iStart, iEnd - iStart);
                SetFileType(sType);

                // Skips one CR and then one LF after the root tag so that the body starts at the
                // first entry line.
                iStart = iEnd + 1;
                if (iStart < sData.Length)
                {
                    if (sData[iStart] == '\r') iStart++;
                    if (iStart < sData.Length)
                        if (sData[iStart] == '\n') iStart++;
                }
                sType = "</" + sType + ">";
                // If the closing root tag is missing, the file type has already been changed but
                // the body is not replaced.
                iEnd = sData.IndexOf(sType, iStart);
                if (iEnd == -1) return false;
                m_sXMLData = sData.Substring(iStart, iEnd - iStart);
            }
            else
            {
                m_sXMLData = sData;
            }
           
            return true;
        }
        /// <summary>
        /// File type, charset and the sub-entry depth are kept; only the body and search position
        /// are reset.
        /// </summary>
        public void Clear()
        {
            m_sXMLData = "";
            m_iSearchPos = 0;
        }

        /// <summary>
        /// Removes the first entry of that name together with the line break behind it; false if it
        /// is not found.
        /// </summary>
        public bool EntryDeleteString( String sEntry )
        {
            return DeleteString(sEntry, "");
        }

        /// <summary>
        /// Searches from the start and, on success, also moves m_iSearchPos past the entry.
        /// </summary>
        public bool IsEntryFound( String sEntryName )
        {
            String sDummyRes = "";
            return IsStringFound(0, sEntryName, ref sDummyRes);
        }

        /// <summary>
        /// The first existing entry is replaced at its place, and the indentation before it
        /// survives because DeleteString keeps all text before the opening marker. When none exists
        /// it is appended only if bAllowAdd is set; the typed setters pass false, so they update
        /// existing entries only.
        /// </summary>
        public bool EntrySetString( String sEntryName, String sEntryValue, bool bAllowAdd )
        { 
            String sInsertVal;
            if( m_bXMLStyle )
                sInsertVal = "<"+ sEntryName +">"+ sEntryValue +"</"+ sEntryName +">" + CINIT_LINEFEED;
            else
                sInsertVal = sEntryName+"=\""+ sEntryValue +"\"" + CINIT_LINEFEED;
            
            bool bRetVal = DeleteString( sEntryName, sInsertVal);  
            if( !bRetVal ) 
                if( bAllowAdd )
                {
                    EntryAddString(sEntryName, sEntryValue);
                    bRetVal = true;
                }
            return bRetVal;
        }

        public bool EntrySetInt( String sEntryName, int iEntryValue )
        { 
            return EntrySetString(sEntryName, iEntryValue.ToString(), false);
        }
        /// <summary>
        /// Invariant culture keeps a dot as the decimal separator, matching the parse in
        /// EntryGetFloat, for example 1.5 stored as "1.5".
        /// </summary>
        public bool EntrySetFloat( String sEntryName, float fEntryValue )
        { 
            String sTempValue = "";
            try
            {                
                sTempValue = fEntryValue.ToString(CultureInfo.InvariantCulture);
            }
            catch( Exception ) 
            {
                sTempValue = "";
            }
            return EntrySetString(sEntryName, sTempValue, false);
        }

        /// <summary>
        /// Stored as "1" or "0"; EntryGetBool treats only "1" as true.
        /// </summary>
        public bool EntrySetBool( String sEntryName, bool bEntryValue)
        {
            String sTempValue = "0";
            if( bEntryValue ) sTempValue = "1";
            return EntrySetString(sEntryName, sTempValue, false);
        } 

        /// <summary>
        /// Stored as lowercase hex pairs, for example {0x0A, 0xFF} as "0aff"; an empty array stores
        /// an empty value.
        /// </summary>
        public bool EntrySetByte(string sEntryName, byte[] baValue)
        {
            String sTempValue = "";
            sTempValue = ByteToString(baValue);
            return EntrySetString(sEntryName, sTempValue, false);
        }

        /// <summary>
        /// No check for an existing entry, so repeated adds create duplicates that are reached
        /// through the GetNext methods.
        /// </summary>
        public void EntryAddString( String sEntryName, String sEntryValue )
        {
            String sInsertVal;
            if( m_bXMLStyle )
                sInsertVal = "<"+ sEntryName +">"+ sEntryValue +"</"+ sEntryName +">" + CINIT_LINEFEED;
            else
                sInsertVal = sEntryName+"=\""+ sEntryValue +"\"" + CINIT_LINEFEED;
            AddString(sInsertVal);
        }
        public void EntryAddInt( String sEntryName, int iEntryValue )
        {
            EntryAddString(sEntryName, iEntryValue.ToString());
        }
        public void EntryAddFloat( String sEntryName, float fEntryValue )
        {
            String sTempValue = "";
            try
            {               
                sTempValue = fEntryValue.ToString(CultureInfo.InvariantCulture);
            }
            catch( Exception ) 
            {
                sTempValue = "";
            }
            EntryAddString(sEntryName, sTempValue);
        }

        public void EntryAddBool( String sEntryName, bool bEntryValue)
        {
            String sTempValue = "0";
            if( bEntryValue ) sTempValue = "1";
            EntryAddString(sEntryName, sTempValue);
        }
        public void EntryAddByte(string sEntryName, byte[] baValue)
        {
            String sTempValue = "";
            sTempValue = ByteToString(baValue);
            EntryAddString(sEntryName, sTempValue);
        }

        /// <summary>
        /// A missing entry and an entry with an empty value both give the default.
        /// </summary>
        public String EntryGetString( String sEntryName, String sDefaultValue )
        {
            String sTempValue = FindString(0, sEntryName);

            if (sTempValue.Length <= 0) return sDefaultValue;
            return sTempValue;
        }

        /// <summary>
        /// Unlike EntryGetString, an entry that exists with an empty value returns the empty
        /// string.
        /// </summary>
        public String EntryGetStringEmptyAllowed( String sEntryName, String sDefaultValue )
        {
            String sTempValue = "";
            if (!IsStringFound(0, sEntryName, ref sTempValue))
                sTempValue = sDefaultValue;
            return sTempValue;
        }

        /// <summary>
        /// A value that does not parse gives 0 from StringToInteger, not the default; only a
        /// missing or empty value gives the default.
        /// </summary>
        public int EntryGetInt( String sEntryName, int iDefaultValue )
        {
            String sTempValue = FindString(0, sEntryName);
            
            if( sTempValue.Length == 0 ) return iDefaultValue;
            return StringToInteger(sTempValue);
        }
        /// <summary>
        /// Here a value that does not parse also falls back to the default.
        /// </summary>
        public float EntryGetFloat( String sEntryName, float fDefaultValue )
        {
            float fRetVal = fDefaultValue;
            String sTempValue;
            sTempValue = FindString(0, sEntryName);
            
            if( sTempValue.Length == 0 ) return fDefaultValue;
            try
            {
                fRetVal = Single.Parse(sTempValue, CultureInfo.InvariantCulture);
            }
            catch( Exception )
            {
                fRetVal = fDefaultValue;
            }
            return fRetVal;
        }
        /// <summary>
        /// Only a value of exactly 1 is true, so "2" or "yes" read as false.
        /// </summary>
        public bool EntryGetBool( String sEntryName, bool bDefaultValue )
        {
            String sTempValue = FindString(0, sEntryName);
            
            if( sTempValue.Length == 0 ) return bDefaultValue;
            return StringToInteger(sTempValue) == 1;
        }
        /// <summary>
        /// An odd-length value makes StringToByte return null rather than the default.
        /// </summary>
        public byte[] EntryGetByte(string sEntryName, byte[] baDefaultValue)
        {
            String sTempValue = FindString(0, sEntryName);

            if (sTempValue.Length == 0) return baDefaultValue;
            return StringToByte(sTempValue);
        }
        
        //these are used to acces successice entries with the same name
        public String EntryGetNextString( String sEntryName )
        {
            // Example: with A="1" and then A="2", EntryGetString("A", d) returns "1" and leaves
            // m_iSearchPos past it, so this returns "2"; a further call returns "" and the
            // position stays.
            return FindString(m_iSearchPos, sEntryName);
        }
        public int EntryGetNextInt( String sEntryName )
        {
            String sTempValue = FindString(m_iSearchPos, sEntryName);
            return StringToInteger(sTempValue);
        }

        public bool EntryGetNextBool( String sEntryName )
        {
            String sTempValue = FindString(m_iSearchPos, sEntryName);

            return StringToInteger(sTempValue) == 1;
        }
        
        /// <summary>
        /// Calls beyond the limit, XML depth 100 or a second INI section level, are ignored and the
        /// depth is not raised. The header is indented by the depth before the increment.
        /// </summary>
        public void SubEntryBegin( String sSubEntryName )
        {
            String sInsertVal;
            if( m_bXMLStyle )
            {
                if (m_iSubEntryCount + 1 > CINIT_MAX_SUBENTRIES) return; // limit subentries
                sInsertVal = "<"+ sSubEntryName +">" + CINIT_LINEFEED;
            }
            else
            {
                if (m_iSubEntryCount + 1 > 1) return; // old ini style does not allow sub entries of sub entries...
                sInsertVal = "["+ sSubEntryName +"]" + CINIT_LINEFEED;
            }
            AddString(sInsertVal);
            m_iSubEntryCount++;
        }

        /// <summary>
        /// With depth zero nothing is written; in INI style a blank line closes the section and the
        /// name is not used.
        /// </summary>
        public void SubEntryEnd( String sSubEntryName )
        {
            if (m_iSubEntryCount - 1 < 0) return;

            String sInsertVal;
            if (m_bXMLStyle)
                sInsertVal = "</" + sSubEntryName + ">" + CINIT_LINEFEED;
            else
                sInsertVal = CINIT_LINEFEED;
            AddString(sInsertVal);
            m_iSubEntryCount--;
        }

        //Sub entries can only be one level deep, otherwise m_iSearchPos would be wrong...
        public String SubEntryGetString( String sEntryName, String sSubEntryName )
        {
            // The header is the first one in the body; the entry search after it is not bounded by
            // the section end, so an entry of that name in a later section is found when this one
            // lacks it.
            return FindSubString(0, sEntryName, sSubEntryName);
        }
        public int SubEntryGetInt( String sEntryName, String sSubEntryName )
        {
            String sTempValue = FindSubString(0, sEntryName, sSubEntryName);
            return StringToInteger(sTempValue);

        }
        public bool SubEntryGetBool( String sEntryName, String sSubEntryName )
        {
            String sTempValue = FindSubString(0, sEntryName, sSubEntryName);
            return StringToInteger(sTempValue) == 1;
        }

         //these are used to acces successice entries with the same name and sub entries
        public String SubEntryGetNextString( String sEntryName, String sSubEntryName )
        {
            // Starting from m_iSearchPos, the next header of that name after the last found entry
            // is used, so repeated calls walk through sections that share a name.
            return FindSubString(m_iSearchPos, sEntryName, sSubEntryName);
        }
        public int SubEntryGetNextInt( String sEntryName, String sSubEntryName )
        {
            String sTempValue = FindSubString(m_iSearchPos, sEntryName, sSubEntryName);
            return StringToInteger(sTempValue);
        }
        public bool SubEntryGetNextBool( String sEntryName, String sSubEntryName )
        {
            String sTempValue = FindSubString(m_iSearchPos, sEntryName, sSubEntryName);
            return StringToInteger(sTempValue) == 1;          
        }

        /// <summary>
        /// INI trace: body 'A="5"' gives start 0+3 = 3 and the closing quote at 4, so it returns
        /// "5" and sets m_iSearchPos to 5. XML uses "&lt;A&gt;" and "&lt;/A&gt;" the same way.
        /// </summary>
        private String FindString( int iBegin, String sSearchVal)
        { 
            String sSearchStr;
            int iRetPos1, iRetPos2;
            String sRetVal;
            if( m_bXMLStyle )
                sSearchStr = "<"+ sSearchVal +">";
            else
                sSearchStr = sSearchVal+"=\"";

            iRetPos1 = IndexOfEntry(sSearchStr, iBegin);
            if( iRetPos1 == -1 ) return "";
            iRetPos1 += sSearchStr.Length;

            if( m_bXMLStyle )
                sSearchStr = "</"+ sSearchVal +">";
            else
                sSearchStr = "\"";

            iRetPos2 = m_sXMLData.IndexOf(sSearchStr, iRetPos1);
            if( iRetPos2 == -1 ) return "";

            m_iSearchPos = iRetPos2 + sSearchStr.Length;
            
            sRetVal = m_sXMLData.Substring(iRetPos1, iRetPos2 - iRetPos1);
            
            return sRetVal;
        }

        /// <summary>
        /// Same search as FindString, but it tells a missing entry from an empty one; sResultValue
        /// is left unchanged when nothing is found.
        /// </summary>
        private bool IsStringFound( int iBegin, String sSearchVal, ref String sResultValue )
        {
            String sSearchStr;
            int iRetPos1, iRetPos2;
            String sRetVal;
            if (m_bXMLStyle)
                sSearchStr = "<" + sSearchVal + ">";
            else
                sSearchStr = sSearchVal + "=\"";

            iRetPos1 = IndexOfEntry(sSearchStr, iBegin);
            if (iRetPos1 == -1) return false;
            iRetPos1 += sSearchStr.Length;

            if (m_bXMLStyle)
                sSearchStr = "</" + sSearchVal + ">";
            else
                sSearchStr = "\"";

            iRetPos2 = m_sXMLData.IndexOf(sSearchStr, iRetPos1);
            if (iRetPos2 == -1) return false;

            m_iSearchPos = iRetPos2 + sSearchStr.Length;

            sRetVal = m_sXMLData.Substring(iRetPos1, iRetPos2 - iRetPos1);
            sResultValue = sRetVal;
            return true;
        }

        /// <summary>
        /// Searches from just past the header, whatever line break follows it. The value returned
        /// is the first matching entry after that point.
        /// </summary>
        private String FindSubString( int iBegin, String sSearchVal, String sSubSearchVal  )
        {
            String sSearchStr;
            int iRetPos1, iRetPos2;
            String sRetVal;
            if( m_bXMLStyle )
                sSearchStr = "<"+ sSearchVal +">";
            else
                sSearchStr = "["+ sSearchVal +"]";

            // Plain IndexOf is enough for the header because brackets delimit the name in both
            // styles.
            iRetPos1 = m_sXMLData.IndexOf(sSearchStr, iBegin);
            if( iRetPos1 == -1 ) return "";
            iRetPos1 += sSearchStr.Length;
            
            if( m_bXMLStyle )
                sSearchStr = "<" + sSubSearchVal + ">";
            else
                sSearchStr = sSubSearchVal + "=\"";
           
            // The sub-entry search starts right after the header's closing bracket.
            iRetPos1 = IndexOfEntry(sSearchStr, iRetPos1);
            if( iRetPos1 == -1 ) return "";
            iRetPos1 += sSearchStr.Length;

            if (m_bXMLStyle)
                sSearchStr = "</" + sSubSearchVal + ">";
            else
                sSearchStr = "\"";
            iRetPos2 = m_sXMLData.IndexOf(sSearchStr, iRetPos1);
            if( iRetPos2 == -1 ) return "";

            m_iSearchPos = iRetPos2 + sSearchStr.Length;

            sRetVal = m_sXMLData.Substring(iRetPos1, iRetPos2 - iRetPos1);
            
            return sRetVal;
        }

        /// <summary>
        /// In INI style a name counts only at the start of a line, after any indentation, so
        /// "Name" does not match the end of "OldName". In XML style the brackets delimit it.
        /// </summary>
        private int IndexOfEntry( String sSearchStr, int iBegin )
        {
            // A match at index 0 is accepted; later matches need whitespace before them. Example:
            // in 'OldName="1"\r\nName="2"' a search for 'Name="' first hits index 3 after 'd' and
            // moves on to the second line. Returns -1 when no match qualifies.
            int iPos = m_sXMLData.IndexOf(sSearchStr, iBegin);
            while( !m_bXMLStyle && iPos > 0 && !Char.IsWhiteSpace(m_sXMLData[iPos - 1]) )
                iPos = m_sXMLData.IndexOf(sSearchStr, iPos + 1);
            return iPos;
        }

        /// <summary>
        /// Indentation is two spaces per level: XML uses depth+1 levels, INI uses depth levels, so
        /// an XML entry inside one sub-entry gets four spaces.
        /// </summary>
        public void AddString( String sValue )
        {
            String sSpace = "";
            int iHelp = m_iSubEntryCount;
            if( m_bXMLStyle ) iHelp++; //Because every entry must be in a subentry, for XML these are for formatting...

            for( int i = 0; i < iHelp; i++ )
                sSpace += CINIT_TABSPACE;
            sSpace += sValue;
            m_sXMLData += sSpace;
        }

        /// <summary>
        /// Replaces the first entry of that name with sInsertVal, and an empty sInsertVal deletes
        /// it. Everything before the opening marker, indentation included, stays as it was.
        /// </summary>
        private bool DeleteString( String sValue, String sInsertVal )
        {
            int iRetPos1, iRetPos2;
             String sLeftPart, sRightPart;

            int iLength = 0;
            String sSearchStr;
            if( m_bXMLStyle )
                sSearchStr = "<"+ sValue +">";
            else
                sSearchStr = sValue+"=\"";

            iRetPos1 = IndexOfEntry(sSearchStr, 0);
            if( iRetPos1 == -1 ) return false;
            int iStartLength = sSearchStr.Length;

            if( m_bXMLStyle )
                sSearchStr = "</"+ sValue +">";
            else
                sSearchStr = "\"";

            // The closing marker is searched only after the opening marker, so the name inside it
            // cannot match.
            iRetPos2 = m_sXMLData.IndexOf(sSearchStr, iRetPos1 + iStartLength);
            if( iRetPos2 == -1 ) return false;
            iRetPos2 += sSearchStr.Length;

            

            sLeftPart = m_sXMLData.Substring(0, iRetPos1);
            // Skips the line break behind the entry, CINIT_LINEFEED or a lone "\n" of a file
            // written elsewhere, so it goes with the entry.
            if (String.CompareOrdinal(m_sXMLData, iRetPos2, CINIT_LINEFEED, 0, CINIT_LINEFEED.Length) == 0) iRetPos2 += CINIT_LINEFEED.Length;//remove the linefeed behind the entry...
            else if (iRetPos2 < m_sXMLData.Length && m_sXMLData[iRetPos2] == '\n') iRetPos2++;

            // Zero when the entry and its line break ended the body.
            iLength = m_sXMLData.Length - iRetPos2;
            if( iLength > 0 )
                sRightPart = m_sXMLData.Substring(iRetPos2, iLength);
            else
                sRightPart = "";

            m_sXMLData = sLeftPart + sInsertVal + sRightPart;
            return true;
        }

        /// <summary>
        /// An empty or unparsable value gives the default, using the same invariant culture as the
        /// float writers.
        /// </summary>
        private float StringToFloat( String sValue, float fDefaultValue )
        {
            if (sValue.Length == 0) return fDefaultValue;
            try
            {              
                return Single.Parse(sValue, CultureInfo.InvariantCulture);
            }
            catch( Exception )
            {
                return fDefaultValue;
            }
        }

        /// <summary>
        /// Null, empty, non-numeric and out-of-range text all give 0; int.Parse uses the current
        /// culture.
        /// </summary>
        private int StringToInteger( String sValue )
        {
            int iRetVal = 0;
            try
            {
                if( sValue != null && sValue.Length > 0 )
                    iRetVal = int.Parse(sValue);
            }
            catch( Exception )
            {
                iRetVal = 0;
            }
            return iRetVal;
        }
        
        /// <summary>
        /// BitConverter yields "0A-FF"; removing dashes and lowercasing gives "0aff".
        /// </summary>
        private String ByteToString( byte[] baArray )
        { 
            if( baArray.Length == 0 ) return "";
            return BitConverter.ToString(baArray).Replace("-","").ToLowerInvariant(); 
        }

        /// <summary>
        /// Empty or odd-length text gives null; each pair is parsed as hex regardless of case, so
        /// "0aff" becomes {0x0A, 0xFF}.
        /// </summary>
        private byte[] StringToByte( String sString )
        {
            byte[] baRetVal = null;
            if (sString.Length == 0 || ((sString.Length % 2) == 1)) return baRetVal;
            baRetVal = new byte[sString.Length / 2];

            for (int i = 0; i < sString.Length / 2; i++)
            {                
                String substr = sString.Substring(i *2 , 2);
                baRetVal[i] = Byte.Parse(substr, System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                
            }
            return baRetVal;            
        }
        
    }
}
