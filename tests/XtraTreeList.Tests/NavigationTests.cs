/*
 * Tests how a TreeList finds nodes and columns and moves through them: visible indexes, expand and
 * collapse events, node iteration with operations, focus moves, scrolling of the top row, and
 * selection. Going by the asserts, Trees.Unbound builds A with children A1 and A2, A2 with child
 * A21, and a root B. Event handlers record or veto steps so that the asserts can check both order
 * and outcome.
 */
using System.Collections.Generic;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList.ViewInfo;
using Xunit;

namespace XtraTreeList.Tests {
	public class NavigationTests {
		[Fact]
		public void NodesAndColumnsAreFound() {
			using(TreeList treeList = Trees.Bound(Trees.Regions())) {
				// FindNodeByID takes a node ID, which follows row position (3 is Beijing).
				// FindNodeByKeyID takes a key value (6 is France), and a null key finds nothing.
				Assert.Equal("Beijing", treeList.FindNodeByID(3)["Name"]);
				Assert.Equal("France", treeList.FindNodeByKeyID(6)["Name"]);
				Assert.Null(treeList.FindNodeByKeyID(null));
				// The value is a long to match the People data; a field that does not exist yields
				// null.
				Assert.Equal("Japan", treeList.FindNodeByFieldValue("People", 2L)["Name"]);
				Assert.Null(treeList.FindNodeByFieldValue("Nothing", 2));
				Assert.Same(treeList.Columns["People"], treeList.GetColumnByVisibleIndex(1));
				// Handle 2 is Name, the third table column after ID and ParentID.
				Assert.Same(treeList.Columns["Name"], treeList.GetColumnByColumnHandle(2));
				// Only Name and People are visible, so visible index 2 has no column.
				Assert.Null(treeList.GetColumnByVisibleIndex(2));
			}
		}

		[Fact]
		public void VisibleIndexesSkipTheChildrenOfCollapsedParents() {
			using(TreeList treeList = Trees.Bound(Trees.Regions())) {
				TreeListNode asia = treeList.Nodes[0], china = asia.Nodes[0], beijing = china.Nodes[0];
				// All nodes start collapsed, so only the three roots are visible and China has
				// index -1.
				Assert.Equal(3, treeList.VisibleNodesCount);
				Assert.Equal(-1, treeList.GetVisibleIndexByNode(china));
				// Once Asia is expanded the order is Asia 0, China 1, Japan 2, Europe 3, Atlantis
				// 4; index 5 is past the end.
				asia.Expanded = true;
				Assert.Equal(1, treeList.GetVisibleIndexByNode(china));
				Assert.Equal(-1, treeList.GetVisibleIndexByNode(beijing));
				Assert.Equal(3, treeList.GetVisibleIndexByNode(treeList.Nodes[1]));
				Assert.Same(asia.Nodes[1], treeList.GetNodeByVisibleIndex(2));
				Assert.Null(treeList.GetNodeByVisibleIndex(5));
				// MakeNodeVisible expands China and returns Beijing's new index: Asia 0, China 1,
				// Beijing 2.
				Assert.Equal(2, treeList.MakeNodeVisible(beijing));
				Assert.True(china.Expanded);
			}
		}

		[Fact]
		public void ExpandingAndCollapsingRaiseTheirEvents() {
			List<string> events = new List<string>();
			using(TreeList treeList = Trees.Unbound()) {
				// Refusing A2 leaves it collapsed, so ExpandAll raises no AfterExpand for it.
				treeList.BeforeExpand += delegate(object sender, BeforeExpandEventArgs e) { events.Add("+" + e.Node["Name"]); e.CanExpand = (string)e.Node["Name"] != "A2"; };
				treeList.AfterExpand += delegate(object sender, NodeEventArgs e) { events.Add("expanded " + e.Node["Name"]); };
				treeList.BeforeCollapse += delegate(object sender, BeforeCollapseEventArgs e) { events.Add("-" + e.Node["Name"]); };
				treeList.AfterCollapse += delegate(object sender, NodeEventArgs e) { events.Add("collapsed " + e.Node["Name"]); };
				treeList.ExpandAll();
				Assert.Equal(new[] { "+A", "expanded A", "+A2" }, events);
				// Only A and A2 have children. With A2 refused, A, A1, A2 and B are visible.
				Assert.Equal(4, treeList.VisibleNodesCount);
				events.Clear();
				treeList.FocusedNode = treeList.Nodes[0].Nodes[0];
				// Collapsing A while A1 has focus moves focus to A. Only A was expanded, so only A
				// raises collapse events.
				treeList.CollapseAll();
				Assert.Equal(new[] { "-A", "collapsed A" }, events);
				Assert.Same(treeList.Nodes[0], treeList.FocusedNode);
				// Expanding again asks the same handler, so A2 stays shut and the count is 4
				// again.
				treeList.Nodes[0].ExpandAll();
				Assert.Equal(4, treeList.VisibleNodesCount);
			}
		}

		class NameList : TreeListOperation {
			public List<object> Names = new List<object>();
			public override void Execute(TreeListNode node) { Names.Add(node["Name"]); }
		}
		class VisibleNames : TreeListVisibleNodeOperation {
			public List<object> Names = new List<object>();
			public override void Execute(TreeListNode node) { Names.Add(node["Name"]); }
		}

		[Fact]
		public void TheIteratorRunsOperationsOverTheNodes() {
			using(TreeList treeList = Trees.Unbound()) {
				NameList all = new NameList();
				treeList.NodesIterator.DoOperation(all);
				// The iterator visits every node depth first, children right after their parent,
				// collapsed or not.
				Assert.Equal(new object[] { "A", "A1", "A2", "A21", "B" }, all.Names);
				TreeListOperationCount count = new TreeListOperationFullCount(treeList.Nodes);
				treeList.NodesIterator.DoOperation(count);
				Assert.Equal(5, count.Count);
				// Expands every node, so the visible-node walk below reaches A21.
				treeList.NodesIterator.DoOperation(new TreeListOperationCollapseExpand(true));
				VisibleNames visible = new VisibleNames();
				// The range includes both ends, from A2 through B.
				treeList.NodesIterator.DoVisibleNodesOperation(visible, treeList.Nodes[0].Nodes[1], treeList.Nodes[1]);
				Assert.Equal(new object[] { "A2", "A21", "B" }, visible.Names);
			}
		}

		[Fact]
		public void FocusMovesThroughTheRows() {
			List<string> events = new List<string>();
			using(TreeList treeList = Trees.Unbound()) {
				TreeListNode a = treeList.Nodes[0], a2 = a.Nodes[1];
				// B can never take the focus.
				treeList.BeforeFocusNode += delegate(object sender, BeforeFocusNodeEventArgs e) { e.CanFocus = (string)e.Node["Name"] != "B"; };
				treeList.AfterFocusNode += delegate(object sender, NodeEventArgs e) { events.Add("after " + e.Node["Name"]); };
				treeList.FocusedNodeChanged += delegate(object sender, FocusedNodeChangedEventArgs e) { events.Add(e.OldNode["Name"] + ">" + e.Node["Name"]); };
				// Focus starts on A. Each move raises AfterFocusNode first and then
				// FocusedNodeChanged with "old>new".
				Assert.Same(a.Nodes[0], treeList.MoveNext());
				Assert.Same(a2, treeList.MoveNext());
				Assert.Equal(new[] { "after A1", "A>A1", "after A2", "A1>A2" }, events);
				Assert.Same(a2.Nodes[0], treeList.MoveNext());
				// The next visible node after A21 is B, which refuses focus, so A21 keeps it.
				Assert.Same(a2.Nodes[0], treeList.MoveNextVisible());
				Assert.Same(a2, treeList.MovePrev());
				Assert.Same(a.Nodes[0], treeList.MovePrev());
				Assert.Same(a, treeList.MovePrev());
				Assert.Same(a, treeList.MoveFirst());
				Assert.Same(a, treeList.MoveLastVisible());
				// SetFocusedNode returns the visible index: A 0, A1 1, A2 2, A21 3.
				Assert.Equal(3, treeList.SetFocusedNode(a2.Nodes[0]));
			}
		}

		[Fact]
		public void MovePrevLandsOnTheLastNodeOfTheBranchAbove() {
			using(TreeList treeList = Trees.Unbound()) {
				treeList.FocusedNode = treeList.Nodes[1];
				// Moving back from B lands on A21, the deepest last node of A's branch.
				Assert.Same(treeList.Nodes[0].Nodes[1].Nodes[0], treeList.MovePrev());
				Assert.Same(treeList.FocusedNode, treeList.Nodes[0].Nodes[1].Nodes[0]);
			}
		}

		[Fact]
		public void TheTopRowFollowsTheFocusedRow() {
			using(TreeList treeList = new TreeList()) {
				int changes = 0;
				treeList.Size = new System.Drawing.Size(200, 120);
				treeList.Columns.Add().FieldName = "Name";
				for(int n = 0; n < 30; n++) treeList.AppendNode(new object[] { "N" + n }, null);
				treeList.TopVisibleNodeIndexChanged += delegate { changes++; };
				// The row count depends on the control's height; the assert only needs it between
				// 1 and 30.
				int rows = treeList.ViewInfo.VisibleRowCount;
				Assert.True(rows > 1 && rows < 30);
				treeList.FocusedNode = treeList.Nodes[20];
				// The focused row becomes the last visible row. For example, with 5 rows the top
				// is 21 − 5 = 16, showing nodes 16 to 20.
				Assert.Equal(21 - rows, treeList.TopVisibleNodeIndex);
				treeList.TopVisibleNodeIndex = 100;
				// An index past the end is clamped so that the last node ends the page.
				Assert.Equal(30 - rows, treeList.TopVisibleNodeIndex);
				treeList.MoveFirst();
				Assert.Equal(0, treeList.TopVisibleNodeIndex);
				// Three top-row changes: focusing row 20, clamping at the end, and MoveFirst.
				Assert.Equal(3, changes);
			}
		}

		[Fact]
		public void WithThePreviewTheLastRowsCanBeScrolledIntoView() {
			using(TreeList treeList = new TreeList()) {
				treeList.Size = new System.Drawing.Size(200, 160);
				treeList.Columns.Add().FieldName = "Name";
				for(int n = 0; n < 40; n++) treeList.AppendNode(new object[] { "N" + n }, null);
				treeList.OptionsView.ShowPreview = true;
				// Clamped so that the taller preview rows still show node 39 fully inside the rows
				// area.
				treeList.TopVisibleNodeIndex = 100;
				treeList.ViewInfo.CalcViewInfo();
				RowsInfo rows = treeList.ViewInfo.RowsInfo;
				RowInfo last = (RowInfo)rows.Rows[rows.Rows.Count - 1];
				Assert.Same(treeList.Nodes[39], last.Node);
				Assert.True(last.Bounds.Bottom <= treeList.ViewInfo.ViewRects.Rows.Bottom);
				Assert.Equal(rows.Rows.Count, treeList.ViewInfo.VisibleRowCount);
				// Every row has the same height with its preview, so the total is 40 row heights.
				Assert.Equal(40 * last.Bounds.Height, treeList.ViewInfo.ViewRects.RowsTotalHeight);
			}
		}

		[Fact]
		public void SelectionFollowsFocusUnlessMultiSelect() {
			using(TreeList treeList = Trees.Unbound()) {
				int changes = 0;
				treeList.SelectionChanged += delegate { changes++; };
				// Without MultiSelect, focusing a node selects just that node.
				treeList.FocusedNode = treeList.Nodes[1];
				Assert.Equal(1, treeList.Selection.Count);
				Assert.Same(treeList.Nodes[1], treeList.Selection[0]);
				treeList.OptionsSelection.MultiSelect = true;
				treeList.Selection.Add(treeList.Nodes[0]);
				Assert.Equal(2, treeList.Selection.Count);
				// Turning MultiSelect off keeps only the focused node. The three changes are the
				// focus, the add and this reset.
				treeList.OptionsSelection.MultiSelect = false;
				Assert.Equal(1, treeList.Selection.Count);
				Assert.True(treeList.Selection.Contains(treeList.Nodes[1]));
				Assert.Equal(3, changes);
			}
		}
	}
}
