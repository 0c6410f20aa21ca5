using System;
using System.Collections;

namespace DevExpress.XtraTreeList.Columns {
	/// <summary>
	/// An ordered list of columns; an index outside the list gives null.
	/// </summary>
	public class VisibleColumnsList : CollectionBase {
		public TreeListColumn this[int index] { get { return index >= 0 && index < Count ? (TreeListColumn)InnerList[index] : null; } }
		public int Add(TreeListColumn column) { return InnerList.Add(column); }
		public void Insert(int index, TreeListColumn column) { InnerList.Insert(index, column); }
		public void Remove(TreeListColumn column) { InnerList.Remove(column); }
		public int IndexOf(TreeListColumn column) { return InnerList.IndexOf(column); }
		public void Sort(IComparer comparer) { InnerList.Sort(comparer); }
	}

	/// <summary>
	/// Orders columns by VisibleIndex, and columns with the same index by their place in the
	/// tree list's columns.
	/// </summary>
	public class VisibleColumnIndexComparer : IComparer {
		public int Compare(object x, object y) {
			TreeListColumn column1 = (TreeListColumn)x, column2 = (TreeListColumn)y;
			int res = column1.VisibleIndex.CompareTo(column2.VisibleIndex);
			return res != 0 ? res : column1.TreeList.GetColumnAbsoluteIndex(column1).CompareTo(column2.TreeList.GetColumnAbsoluteIndex(column2));
		}
	}

	public class ColumnWidthInfo {
		TreeListColumn column;
		public ColumnWidthInfo(TreeListColumn column) {
			this.column = column;
			Width = column.VisibleWidth;
		}
		public TreeListColumn Column { get { return column; } }
		int width;
		public int Width { get { return width; } set { width = value; } }
	}
}
