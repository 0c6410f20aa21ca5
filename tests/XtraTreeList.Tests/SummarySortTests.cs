/*
 * Checks footer and group summaries and multi-column sorting on trees built by the Trees helpers:
 * one tree bound to a regions table and one unbound tree. The summary tests switch a column's
 * SummaryFooter or RowFooterSummary and read the result through GetSummaryValue and
 * GetGroupSummaryValue. The sort tests set column SortOrder and compare the text that Trees.Text
 * produces, in which each node's children follow it in parentheses.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using Xunit;

namespace XtraTreeList.Tests {
	public class SummarySortTests {
		[Fact]
		public void SummariesCoverTheRootsOrTheWholeTree() {
			using(TreeList treeList = Trees.Bound(Trees.Regions())) {
				TreeListColumn people = treeList.Columns["People"];
				people.SummaryFooter = SummaryItemType.Sum;
				// Without the second argument only the roots are summed (14); passing true takes
				// every node (27).
				Assert.Equal(14m, treeList.GetSummaryValue(people));
				Assert.Equal(27m, treeList.GetSummaryValue(people, true));
				people.SummaryFooter = SummaryItemType.Average;
				// The whole-tree average is that sum of 27 spread over all seven nodes, matching
				// the count of 7 checked below.
				Assert.Equal(27m / 7, treeList.GetSummaryValue(people, true));
				people.SummaryFooter = SummaryItemType.Count;
				Assert.Equal(3, treeList.GetSummaryValue(people));
				Assert.Equal(7, treeList.GetSummaryValue(people, true));
				people.RowFooterSummary = SummaryItemType.Min;
				// Min is taken over the given node list, here the first root's two children.
				Assert.Equal(2, treeList.GetGroupSummaryValue(people, treeList.Nodes[0].Nodes));
				people.RowFooterSummary = SummaryItemType.Max;
				Assert.Equal(10, treeList.GetGroupSummaryValue(people, null));
				people.RowFooterSummary = SummaryItemType.Custom;
				// The custom handler builds its value from the node count and the field name, so
				// two children give "2:People".
				treeList.GetCustomSummaryValue += delegate(object sender, GetCustomSummaryValueEventArgs e) { e.CustomValue = e.Nodes.Count + ":" + e.Column.FieldName; };
				Assert.Equal("2:People", treeList.GetGroupSummaryValue(people, treeList.Nodes[0].Nodes));
			}
		}

		[Fact]
		public void MinAndMaxPassOverEmptyValues() {
			using(TreeList treeList = Trees.Unbound()) {
				// C has no Size, so Min and Max must skip it rather than fail or count it as zero;
				// D's 3 lies between the expected 2 and 5.
				treeList.AppendNode(new object[] { "C", null }, null);
				treeList.AppendNode(new object[] { "D", 3 }, null);
				TreeListColumn size = treeList.Columns["Size"];
				size.RowFooterSummary = SummaryItemType.Min;
				Assert.Equal(2, treeList.GetGroupSummaryValue(size, null));
				size.RowFooterSummary = SummaryItemType.Max;
				Assert.Equal(5, treeList.GetGroupSummaryValue(size, null));
			}
			DataTable table = Trees.Regions();
			// Clearing People in row 6 checks that DBNull is skipped too; the minimum is then
			// expected to be 4.
			table.Rows[6]["People"] = DBNull.Value;
			using(TreeList treeList = Trees.Bound(table)) {
				treeList.Columns["People"].RowFooterSummary = SummaryItemType.Min;
				Assert.Equal(4, treeList.GetGroupSummaryValue(treeList.Columns["People"], null));
			}
		}

		[Fact]
		public void NodesReloadedFromTheDataSourceStaySorted() {
			DataTable table = Trees.Regions();
			using(TreeList treeList = Trees.Bound(table)) {
				treeList.Columns["Name"].SortOrder = SortOrder.Ascending;
				// A row added after sorting is expected to land in its sorted place, ahead of
				// Asia, not at the end.
				table.Rows.Add(8, 0, "Africa", 1);
				Assert.Equal("Africa Asia(China(Beijing) Japan) Atlantis Europe(France)", Trees.Text(treeList.Nodes));
				// Changing the parent field reloads the nodes; the test expects every row as a
				// root, still ordered by Name.
				treeList.ParentFieldName = "ID";
				Assert.Equal("Africa Asia Atlantis Beijing China Europe France Japan", Trees.Text(treeList.Nodes));
			}
		}

		[Fact]
		public void NodesAreSortedAtEachLevelByTheSortedColumns() {
			int sorts = 0;
			using(TreeList treeList = Trees.Unbound()) {
				// Counts the EndSorting events, one per finished sort.
				treeList.EndSorting += delegate { sorts++; };
				treeList.AppendNode(new object[] { "C", 5 }, null);
				treeList.AppendNode(new object[] { "A0", 8 }, treeList.Nodes[0]);
				treeList.Columns["Size"].SortOrder = SortOrder.Descending;
				treeList.Columns["Name"].SortOrder = SortOrder.Ascending;
				// Size was sorted first, so it holds sort index 0 and Name holds index 1.
				Assert.Equal(2, treeList.SortedColumnCount);
				Assert.Same(treeList.Columns["Size"], treeList.GetSortColumn(0));
				// Each level is ordered by Size descending first and by Name ascending second.
				Assert.Equal("A(A0 A2(A21) A1) C B", Trees.Text(treeList.Nodes));
				Assert.Equal(2, sorts);

				// Between BeginSort and EndSort the column changes are recorded, but the nodes
				// keep their order; EndSort applies them in one sort, so the count rises by only
				// one.
				treeList.BeginSort();
				// Sorting Name again moves it to sort index 0.
				treeList.Columns["Name"].SortOrder = SortOrder.Descending;
				Assert.Same(treeList.Columns["Name"], treeList.GetSortColumn(0));
				Assert.Equal("A(A0 A2(A21) A1) C B", Trees.Text(treeList.Nodes));
				treeList.EndSort();
				Assert.Equal(3, sorts);
				Assert.Equal("C B A(A2(A21) A1 A0)", Trees.Text(treeList.Nodes));

				// ClearSorting resets every column to SortOrder.None.
				treeList.ClearSorting();
				Assert.Equal(0, treeList.SortedColumnCount);
				Assert.Equal(SortOrder.None, treeList.Columns["Size"].SortOrder);
			}
		}
	}
}
