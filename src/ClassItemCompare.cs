using System;
using System.Collections;
using System.Windows.Forms;

namespace Memo
{
	/// <summary>
	/// Sorts ListView items by the text in one column. Descending reverses the order, and None
	/// compares no text. Items found equal keep the order of their Tag index, when it is one, as
	/// the sort itself need not keep the order of equal items.
	/// </summary>
	public class ClassItemCompare : IComparer
	{
		public int			SortColumn		{ get; set; }
		public SortOrder	Order			{ get; set; }

		public ClassItemCompare()
		{
			SortColumn	= 0;
			Order		= SortOrder.None;
		}

		public int Compare(object tX, object tY)
		{
			int iResult = 0;

			if (Order != SortOrder.None)
				iResult = String.Compare(GetText((ListViewItem)tX), GetText((ListViewItem)tY));
			if (Order == SortOrder.Descending)
				iResult = -iResult;
			if (iResult == 0 && ((ListViewItem)tX).Tag is int iX && ((ListViewItem)tY).Tag is int iY)
				iResult = iX.CompareTo(iY);
			return iResult;
		}

		private String GetText(ListViewItem tItem)
		{
			if (SortColumn < tItem.SubItems.Count)
				return tItem.SubItems[SortColumn].Text;
			return "";
		}
	}
}
