using System.Data;
using System.Text;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace XtraTreeList.Tests {
	static class Trees {
		/// <summary>
		/// 1 Asia (2 China (4 Beijing), 3 Japan), 5 Europe (6 France); 7 Atlantis names a parent that
		/// is not in the table.
		/// </summary>
		public static DataTable Regions() {
			DataTable table = new DataTable();
			table.Columns.Add("ID", typeof(int));
			table.Columns.Add("ParentID", typeof(int));
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("People", typeof(int));
			table.Rows.Add(1, 0, "Asia", 10);
			table.Rows.Add(2, 1, "China", 7);
			table.Rows.Add(3, 1, "Japan", 2);
			table.Rows.Add(4, 2, "Beijing", 1);
			table.Rows.Add(5, 0, "Europe", 4);
			table.Rows.Add(6, 5, "France", 3);
			table.Rows.Add(7, 99, "Atlantis", 0);
			return table;
		}
		public static TreeList Bound(object dataSource) {
			TreeList treeList = new TreeList();
			treeList.DataSource = dataSource;
			return treeList;
		}
		/// <summary>
		/// An unbound tree with the columns Name and Size: A (A1, A2 (A21)), B.
		/// </summary>
		public static TreeList Unbound() {
			TreeList treeList = new TreeList();
			treeList.Columns.Add().FieldName = "Name";
			treeList.Columns.Add().FieldName = "Size";
			treeList.Columns[0].VisibleIndex = 0;
			treeList.Columns[1].VisibleIndex = 1;
			treeList.BeginUnboundLoad();
			TreeListNode a = treeList.AppendNode(new object[] { "A", 5 }, null);
			treeList.AppendNode(new object[] { "A1", 3 }, a);
			TreeListNode a2 = treeList.AppendNode(new object[] { "A2", 8 }, a);
			treeList.AppendNode(new object[] { "A21", 1 }, a2);
			treeList.AppendNode(new object[] { "B", 2 }, null);
			treeList.EndUnboundLoad();
			return treeList;
		}
		/// <summary>
		/// The tree as text, e.g. "A(A1 A2(A21)) B".
		/// </summary>
		public static string Text(TreeListNodes nodes) {
			StringBuilder text = new StringBuilder();
			foreach(TreeListNode node in nodes) {
				if(text.Length > 0) text.Append(' ');
				text.Append(node["Name"]);
				if(node.Nodes.Count > 0) text.Append('(').Append(Text(node.Nodes)).Append(')');
			}
			return text.ToString();
		}
	}
}
