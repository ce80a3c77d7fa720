using System;
using System.Collections;
using System.Windows.Forms;

namespace Memo
{
	/// <summary>
	/// Sorts ListView items by the text in one column. Descending reverses the order, and None
	/// keeps every pair equal.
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
			if (Order == SortOrder.None)
				return 0;

			int iResult = String.Compare(GetText((ListViewItem)tX), GetText((ListViewItem)tY));
			if (Order == SortOrder.Descending)
				return -iResult;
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
