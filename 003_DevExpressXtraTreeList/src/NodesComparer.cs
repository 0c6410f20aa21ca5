using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList {
	/// <summary>
	/// Compares two nodes by the sorted columns in turn; the tree list's CompareNodeValues
	/// handlers may give their own result for a pair of values.
	/// </summary>
	public class NodesComparer : INodesComparer {
		TreeList treeList;
		VisibleColumnsList sortedColumns;
		TreeListColumn[] columns;
		public NodesComparer(TreeList treeList, VisibleColumnsList sortedColumns) {
			this.treeList = treeList;
			this.sortedColumns = sortedColumns;
		}
		public void BeforeSort() {
			columns = new TreeListColumn[sortedColumns.Count];
			for(int n = 0; n < columns.Length; n++) columns[n] = sortedColumns[n];
		}
		public void AfterSort() { columns = null; }
		public int Compare(TreeListNode node1, TreeListNode node2) {
			foreach(TreeListColumn column in columns) {
				object value1 = node1[column], value2 = node2[column];
				CompareNodeValuesEventArgs e = new CompareNodeValuesEventArgs(node1, node2, value1, value2, column, column.SortOrder, InternalCompare(value1, value2));
				treeList.RaiseCompareNodeValues(e);
				int res = column.SortOrder == SortOrder.Descending ? -e.Result : e.Result;
				if(res != 0) return res;
			}
			return 0;
		}
		int IComparer.Compare(object x, object y) { return Compare((TreeListNode)x, (TreeListNode)y); }
		/// <summary>
		/// Null and DBNull come first. Values of different types are compared as numbers when
		/// both are numbers, otherwise as text.
		/// </summary>
		public static int InternalCompare(object value1, object value2) {
			if(TreeListData.IsNull(value1)) return TreeListData.IsNull(value2) ? 0 : -1;
			if(TreeListData.IsNull(value2)) return 1;
			if(value1.GetType() != value2.GetType()) {
				if(IsNumber(value1) && IsNumber(value2)) return Convert.ToDecimal(value1).CompareTo(Convert.ToDecimal(value2));
				return string.Compare(value1.ToString(), value2.ToString(), StringComparison.CurrentCulture);
			}
			IComparable comparable = value1 as IComparable;
			return comparable != null ? comparable.CompareTo(value2) : string.Compare(value1.ToString(), value2.ToString(), StringComparison.CurrentCulture);
		}
		static bool IsNumber(object value) {
			TypeCode code = Type.GetTypeCode(value.GetType());
			return code >= TypeCode.SByte && code <= TypeCode.Decimal;
		}
	}
}
