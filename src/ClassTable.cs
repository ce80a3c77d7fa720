using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Memo
{
	/// <summary>
	/// A table of string cells, addressed by column and row. Byte arrays are kept in a cell as
	/// lowercase hex or as Base64 text. The file methods write one row a line in the table's
	/// charset, cells separated by a tab.
	/// </summary>
	public class ClassTable
	{
		private List<String[]>	m_tlRows;
		private int				m_iCols;
		private String			m_sCharset;

		/// <summary>
		/// A charset that Encoding.GetEncoding rejects becomes "", which means the system default.
		/// </summary>
		public ClassTable(String sCharset)
		{
			m_tlRows	= new List<String[]>();
			m_iCols		= 0;
			try
			{
				Encoding.GetEncoding(sCharset);
				m_sCharset = sCharset;
			}
			catch (System.Exception)
			{
				m_sCharset = "";
			}
		}

		public void RedefineTable(int iCols, int iRows)
		{
			m_iCols = iCols;
			m_tlRows.Clear();
			AddRows(iRows);
		}

		public int GetRows()
		{
			return m_tlRows.Count;
		}

		public void AddRows(int iRows)
		{
			for (int i = 0; i < iRows; i++)
				m_tlRows.Add(NewRow());
		}

		public bool DeleteRow(int iRow)
		{
			if (iRow < 0 || iRow >= m_tlRows.Count)
				return false;
			m_tlRows.RemoveAt(iRow);
			return true;
		}

		public String GetValue(int iCol, int iRow)
		{
			if (!IsCell(iCol, iRow))
				return "";
			return m_tlRows[iRow][iCol];
		}

		public int GetValueAsInt(int iCol, int iRow)
		{
			int iRetVal;
			if (!int.TryParse(GetValue(iCol, iRow), NumberStyles.Integer, CultureInfo.InvariantCulture, out iRetVal))
				return 0;
			return iRetVal;
		}

		public bool SetValue(int iCol, int iRow, String sValue)
		{
			if (!IsCell(iCol, iRow))
				return false;
			m_tlRows[iRow][iCol] = sValue ?? "";
			return true;
		}

		public bool SetValue(int iCol, int iRow, int iValue)
		{
			return SetValue(iCol, iRow, iValue.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Lowercase hex, two digits a byte: {0x0A, 0xFF} gives "0aff".
		/// </summary>
		public bool SetValueAsByteArray(int iCol, int iRow, byte[] baValue)
		{
			return SetValue(iCol, iRow, BitConverter.ToString(baValue).Replace("-", "").ToLowerInvariant());
		}

		/// <summary>
		/// Null when the cell is not lowercase hex of even length.
		/// </summary>
		public byte[] GetValueAsByteArray(int iCol, int iRow)
		{
			String sValue = GetValue(iCol, iRow);
			if (sValue.Length % 2 == 1)
				return null;

			byte[] baRetVal = new byte[sValue.Length / 2];
			for (int i = 0; i < sValue.Length; i++)
			{
				int iDigit = "0123456789abcdef".IndexOf(sValue[i]);
				if (iDigit < 0)
					return null;
				baRetVal[i / 2] = (byte)((baRetVal[i / 2] << 4) | iDigit);
			}
			return baRetVal;
		}

		public bool SetValueAsByteArrayBase64(int iCol, int iRow, byte[] baValue)
		{
			return SetValue(iCol, iRow, Convert.ToBase64String(baValue));
		}

		/// <summary>
		/// Null when the cell is not valid Base64.
		/// </summary>
		public byte[] GetValueAsByteArrayBase64(int iCol, int iRow)
		{
			try
			{
				return Convert.FromBase64String(GetValue(iCol, iRow));
			}
			catch (FormatException)
			{
				return null;
			}
		}

		/// <summary>
		/// Backslash, tab, CR and LF in a cell are written as \\, \t, \r and \n, so a line holds
		/// exactly one row.
		/// </summary>
		public bool SaveToFile(String sFileName)
		{
			StringBuilder tData = new StringBuilder();
			foreach (String[] saRow in m_tlRows)
			{
				for (int iCol = 0; iCol < saRow.Length; iCol++)
				{
					if (iCol > 0)
						tData.Append('\t');
					tData.Append(saRow[iCol].Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n"));
				}
				tData.Append("\r\n");
			}

			try
			{
				if (m_sCharset == "")
					File.WriteAllText(sFileName, tData.ToString());
				else
					File.WriteAllText(sFileName, tData.ToString(), Encoding.GetEncoding(m_sCharset));
			}
			catch (System.Exception)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// The column count becomes that of the longest line; shorter rows are filled with empty
		/// cells. A read failure returns false and leaves the table as it was.
		/// </summary>
		public bool LoadFromFile(String sFileName)
		{
			String sData;
			try
			{
				if (m_sCharset == "")
					sData = File.ReadAllText(sFileName);
				else
					sData = File.ReadAllText(sFileName, Encoding.GetEncoding(m_sCharset));
			}
			catch (System.Exception)
			{
				return false;
			}

			List<String[]> tlRows = new List<String[]>();
			int iCols = 0;
			String[] saLines = sData.Split('\n');
			// The last line break leaves one empty piece behind it.
			for (int iLine = 0; iLine < saLines.Length - 1; iLine++)
			{
				String[] saCells = saLines[iLine].TrimEnd('\r').Split('\t');
				for (int iCol = 0; iCol < saCells.Length; iCol++)
					saCells[iCol] = Unescape(saCells[iCol]);
				tlRows.Add(saCells);
				iCols = Math.Max(iCols, saCells.Length);
			}

			if (tlRows.Count > 0)
				m_iCols = iCols;
			m_tlRows.Clear();
			foreach (String[] saCells in tlRows)
			{
				String[] saRow = NewRow();
				saCells.CopyTo(saRow, 0);
				m_tlRows.Add(saRow);
			}
			return true;
		}

		private String Unescape(String sValue)
		{
			StringBuilder tValue = new StringBuilder();
			for (int i = 0; i < sValue.Length; i++)
			{
				char cChar = sValue[i];
				if (cChar == '\\' && i + 1 < sValue.Length)
				{
					cChar = sValue[++i];
					if (cChar == 't') cChar = '\t';
					else if (cChar == 'r') cChar = '\r';
					else if (cChar == 'n') cChar = '\n';
				}
				tValue.Append(cChar);
			}
			return tValue.ToString();
		}

		private String[] NewRow()
		{
			String[] saRow = new String[m_iCols];
			for (int i = 0; i < m_iCols; i++)
				saRow[i] = "";
			return saRow;
		}

		private bool IsCell(int iCol, int iRow)
		{
			return iRow >= 0 && iRow < m_tlRows.Count && iCol >= 0 && iCol < m_iCols;
		}
	}
}
