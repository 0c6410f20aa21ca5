/*
 * Checks unbound node building on TreeList: appending by parent node or Id, NodeChanged notices
 * for unbound and bound trees, and moving, copying, reordering, deleting and clearing nodes. It
 * also checks how focus, node counts and visible-row counts follow those changes. Most tests start
 * from Trees.Unbound and compare the result through Trees.Text.
 */
using System.Collections.Generic;
using System.Data;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Xunit;

namespace XtraTreeList.Tests {
	public class UnboundTests {
		[Fact]
		public void AppendingBuildsTheTreeAndFocusesTheFirstRoot() {
			List<string> focus = new List<string>();
			using(TreeList treeList = new TreeList()) {
				treeList.Columns.Add().FieldName = "Name";
				treeList.FocusedNodeChanged += delegate(object sender, FocusedNodeChangedEventArgs e) { focus.Add((string)e.Node["Name"]); };
				// The nodes are appended between BeginUnboundLoad and EndUnboundLoad;
				// FocusedNodeChanged is expected only once, for the first root.
				treeList.BeginUnboundLoad();
				TreeListNode a = treeList.AppendNode(new object[] { "A" }, null);
				// A parent can be named by its Id instead of by the node.
				TreeListNode a1 = treeList.AppendNode(new object[] { "A1" }, a.Id);
				// A parent Id of -1 makes a root; the three trailing numbers become the image,
				// select image and state image indexes.
				TreeListNode b = treeList.AppendNode(new object[] { "B" }, -1, 1, 2, 3);
				treeList.EndUnboundLoad();
				Assert.True(treeList.IsUnboundMode);
				Assert.Equal("A(A1) B", Trees.Text(treeList.Nodes));
				Assert.True(a.HasChildren);
				Assert.Equal(new[] { 1, 2, 3 }, new[] { b.ImageIndex, b.SelectImageIndex, b.StateImageIndex });
				Assert.Same(a, treeList.FocusedNode);
				Assert.Equal(new[] { "A" }, focus);
				// A value written by field name reads back through the column.
				a1["Name"] = "A-one";
				Assert.Equal("A-one", a1[treeList.Columns[0]]);
			}
		}

		[Fact]
		public void AppendingAndDeletingANodeRaiseNodeChanged() {
			List<string> changes = new List<string>();
			NodeChangedEventHandler record = delegate(object sender, NodeChangedEventArgs e) {
				if(e.ChangeType == NodeChangeTypeEnum.Add) changes.Add("Add " + e.Node["Name"]);
				if(e.ChangeType == NodeChangeTypeEnum.Remove) changes.Add("Remove");
			};
			using(TreeList treeList = Trees.Unbound()) {
				treeList.NodeChanged += record;
				// Appending a node and deleting it at once yields an Add followed by a Remove.
				treeList.DeleteNode(treeList.AppendNode(new object[] { "C", 1 }, treeList.Nodes[1]));
			}
			DataTable table = Trees.Regions();
			using(TreeList treeList = Trees.Bound(table)) {
				treeList.NodeChanged += record;
				// In bound mode, AppendNode, a row added to the table, a row deleted from it and
				// DeleteNode each raise one NodeChanged, giving the last four entries.
				treeList.AppendNode(new object[] { "Italy", 6 }, treeList.FindNodeByKeyID(5));
				table.Rows.Add(9, 5, "Spain", 5);
				table.Rows[0].Delete();
				treeList.DeleteNode(treeList.FindNodeByKeyID(9));
			}
			Assert.Equal(new[] { "Add C", "Remove", "Add Italy", "Add Spain", "Remove", "Remove" }, changes);
		}

		[Fact]
		public void MovingAndCopyingTakeTheChildrenAlong() {
			using(TreeList treeList = Trees.Unbound()) {
				TreeListNode a = treeList.Nodes[0], a2 = a.Nodes[1], b = treeList.Nodes[1];
				// MoveNode carries A2's child A21 along.
				Assert.True(treeList.MoveNode(a2, b));
				Assert.Equal("A(A1) B(A2(A21))", Trees.Text(treeList.Nodes));
				// Moving B under its own descendant is refused with false and leaves the tree
				// unchanged.
				Assert.False(treeList.MoveNode(b, a2));
				Assert.True(b.HasChildren);

				// The copy is deep: renaming the copy's child leaves the original A2 alone, and
				// the five original nodes plus three copies make 8.
				TreeListNode copy = treeList.CopyNode(b, a, true);
				Assert.Equal("A(A1 B(A2(A21))) B(A2(A21))", Trees.Text(treeList.Nodes));
				copy.Nodes[0]["Name"] = "Copy";
				Assert.Equal("A2", a2["Name"]);
				Assert.Equal(8, treeList.AllNodesCount);

				// Putting B at index 0 shifts A to index 1.
				treeList.SetNodeIndex(b, 0);
				Assert.Equal(0, treeList.GetNodeIndex(b));
				Assert.Equal(1, treeList.GetNodeIndex(a));
			}
		}

		[Fact]
		public void ACopiedBranchCountsAmongTheVisibleRows() {
			using(TreeList treeList = Trees.Unbound()) {
				treeList.ExpandAll();
				TreeListNode a = treeList.Nodes[0], b = treeList.Nodes[1];
				treeList.FocusedNode = a.Nodes[1];
				// After ExpandAll, the copy of A2 and its child land under A after A1 and A2, so
				// the visible rows run A, A1, A2, A21, copy, copy child, B: seven rows, with the
				// copied child at row 5.
				TreeListNode copy = treeList.CopyNode(a.Nodes[1], a, true);
				Assert.Equal(7, treeList.VisibleNodesCount);
				treeList.FocusedNode = copy.Nodes[0];
				Assert.Equal(5, treeList.FocusedRowIndex);
				// The last visible row is B, the second root.
				Assert.Same(b, treeList.MoveLastVisible());
			}
		}

		[Fact]
		public void DeletingAndClearingDropNodesFocusAndRecords() {
			using(TreeList treeList = Trees.Unbound()) {
				TreeListNode a = treeList.Nodes[0], b = treeList.Nodes[1];
				treeList.FocusedNode = a.Nodes[1];
				// Deleting the focused A2 moves the focus to its previous sibling A1 and leaves A,
				// A1 and B.
				treeList.DeleteNode(a.Nodes[1]);
				Assert.Equal("A(A1) B", Trees.Text(treeList.Nodes));
				Assert.Same(a.Nodes[0], treeList.FocusedNode);
				Assert.Equal(3, treeList.AllNodesCount);
				Assert.Equal("B", treeList.FindNodeByID(b.Id)["Name"]);
				// B keeps Id 2 after the deletion, and FindNodeByID still finds it.
				Assert.Equal(2, b.Id);

				// ClearNodes empties the tree and clears the focus.
				treeList.ClearNodes();
				Assert.Equal(0, treeList.Nodes.Count);
				Assert.Equal(0, treeList.AllNodesCount);
				Assert.Null(treeList.FocusedNode);
			}
		}

		[Fact]
		public void DeletingABranchMovesTheFocusAndTheTopRowOutOfIt() {
			using(TreeList treeList = Trees.Unbound()) {
				// A height of 60 pixels shows only a few rows, so the top visible index can fall
				// inside A's branch.
				treeList.Size = new System.Drawing.Size(300, 60);
				treeList.ExpandAll();
				TreeListNode a = treeList.Nodes[0], b = treeList.Nodes[1];
				// The focus sits on A21 inside the deleted A2, so it must move out of the whole
				// branch.
				treeList.FocusedNode = a.Nodes[1].Nodes[0];
				treeList.DeleteNode(a.Nodes[1]);
				Assert.Same(a.Nodes[0], treeList.FocusedNode);
				treeList.FocusedNode = b;
				// Scrolling to row 1 and recalculating puts the top row inside A; deleting A must
				// then leave B both shown and focused.
				treeList.TopVisibleNodeIndex = 1;
				treeList.ViewInfo.CalcViewInfo();
				treeList.DeleteNode(a);
				Assert.Equal("B", Trees.Text(treeList.Nodes));
				Assert.Same(b, treeList.FocusedNode);
			}
		}
	}
}
