using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList {
	public delegate void NodeEventHandler(object sender, NodeEventArgs e);
	public delegate void NodeChangedEventHandler(object sender, NodeChangedEventArgs e);
	public delegate void NodeClickEventHandler(object sender, NodeClickEventArgs e);
	public delegate void ValidateNodeEventHandler(object sender, ValidateNodeEventArgs e);
	public delegate void TreeListMenuEventHandler(object sender, TreeListMenuEventArgs e);
	public delegate void TreeListMenuItemClickEventHandler(object sender, TreeListMenuItemClickEventArgs e);

	public class NodeEventArgs : EventArgs {
		TreeListNode node;
		public NodeEventArgs(TreeListNode node) { this.node = node; }
		public TreeListNode Node { get { return node; } }
	}
	public class NodeChangedEventArgs : NodeEventArgs {
		NodeChangeTypeEnum changeType;
		public NodeChangedEventArgs(TreeListNode node, NodeChangeTypeEnum changeType) : base(node) { this.changeType = changeType; }
		public NodeChangeTypeEnum ChangeType { get { return changeType; } }
	}
	public class NodeClickEventArgs : NodeEventArgs {
		Point point;
		public NodeClickEventArgs(TreeListNode node, Point point) : base(node) { this.point = point; }
		public Point Point { get { return point; } }
	}
	public class BeforeExpandEventArgs : NodeEventArgs {
		public BeforeExpandEventArgs(TreeListNode node, bool canExpand) : base(node) { CanExpand = canExpand; }
		public bool CanExpand { get; set; }
	}
	public class BeforeCollapseEventArgs : NodeEventArgs {
		public BeforeCollapseEventArgs(TreeListNode node, bool canCollapse) : base(node) { CanCollapse = canCollapse; }
		public bool CanCollapse { get; set; }
	}
	public class BeforeDragNodeEventArgs : NodeEventArgs {
		public BeforeDragNodeEventArgs(TreeListNode node, bool canDrag) : base(node) { CanDrag = canDrag; }
		public bool CanDrag { get; set; }
	}
	public class BeforeFocusNodeEventArgs : NodeEventArgs {
		TreeListNode oldNode;
		public BeforeFocusNodeEventArgs(TreeListNode oldNode, TreeListNode node, bool canFocus) : base(node) {
			this.oldNode = oldNode;
			CanFocus = canFocus;
		}
		public TreeListNode OldNode { get { return oldNode; } }
		public bool CanFocus { get; set; }
	}
	public class FocusedNodeChangedEventArgs : NodeEventArgs {
		TreeListNode oldNode;
		public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) : base(node) { this.oldNode = oldNode; }
		public TreeListNode OldNode { get { return oldNode; } }
	}
	public class CalcNodeHeightEventArgs : NodeEventArgs {
		public CalcNodeHeightEventArgs(TreeListNode node, int nodeHeight) : base(node) { NodeHeight = nodeHeight; }
		public int NodeHeight { get; set; }
	}
	public class CalcNodeDragImageIndexEventArgs : NodeEventArgs {
		public CalcNodeDragImageIndexEventArgs(TreeListNode node, Point point, int imageIndex) : base(node) {
			PtClient = point;
			ImageIndex = imageIndex;
		}
		public Point PtClient { get; private set; }
		public int ImageIndex { get; set; }
	}
	public class GetStateImageEventArgs : NodeEventArgs {
		public GetStateImageEventArgs(TreeListNode node, int imageIndex) : base(node) { NodeImageIndex = imageIndex; }
		public int NodeImageIndex { get; set; }
	}
	public class GetSelectImageEventArgs : GetStateImageEventArgs {
		public GetSelectImageEventArgs(TreeListNode node, int imageIndex, bool focusedNode) : base(node, imageIndex) { FocusedNode = focusedNode; }
		public bool FocusedNode { get; private set; }
	}
	public class GetPreviewTextEventArgs : NodeEventArgs {
		public GetPreviewTextEventArgs(TreeListNode node, string previewText) : base(node) { PreviewText = previewText; }
		public string PreviewText { get; set; }
	}
	public class ValidateNodeEventArgs : NodeEventArgs {
		public ValidateNodeEventArgs(TreeListNode node) : base(node) { Valid = true; ErrorText = string.Empty; }
		public bool Valid { get; set; }
		public string ErrorText { get; set; }
	}
	public class CreateCustomNodeEventArgs : EventArgs {
		public CreateCustomNodeEventArgs(int nodeID, TreeListNodes owner) {
			NodeID = nodeID;
			Owner = owner;
		}
		public int NodeID { get; private set; }
		public TreeListNodes Owner { get; private set; }
		public TreeListNode Node { get; set; }
	}
	public class ColumnChangedEventArgs : EventArgs {
		TreeListColumn column;
		public ColumnChangedEventArgs(TreeListColumn column) { this.column = column; }
		public TreeListColumn Column { get { return column; } }
	}
	public class FocusedColumnChangedEventArgs : ColumnChangedEventArgs {
		TreeListColumn oldColumn;
		public FocusedColumnChangedEventArgs(TreeListColumn column, TreeListColumn oldColumn) : base(column) { this.oldColumn = oldColumn; }
		public TreeListColumn OldColumn { get { return oldColumn; } }
	}
	public class CellValueChangedEventArgs : ColumnChangedEventArgs {
		public CellValueChangedEventArgs(TreeListColumn column, TreeListNode node, object value) : base(column) {
			Node = node;
			Value = value;
		}
		public TreeListNode Node { get; private set; }
		public object Value { get; private set; }
	}
	public class GetNodeDisplayValueEventArgs : ColumnChangedEventArgs {
		public GetNodeDisplayValueEventArgs(TreeListColumn column, TreeListNode node, object value) : base(column) {
			Node = node;
			Value = value;
		}
		public TreeListNode Node { get; private set; }
		public object Value { get; set; }
	}
	public class GetCustomNodeCellEditEventArgs : CellValueChangedEventArgs {
		public GetCustomNodeCellEditEventArgs(TreeListColumn column, TreeListNode node, RepositoryItem repositoryItem) : base(column, node, null) { RepositoryItem = repositoryItem; }
		public RepositoryItem RepositoryItem { get; set; }
	}
	public class GetCustomNodeCellStyleEventArgs : CellValueChangedEventArgs {
		public GetCustomNodeCellStyleEventArgs(TreeListColumn column, TreeListNode node, AppearanceObject appearance) : base(column, node, null) { Appearance = appearance; }
		public AppearanceObject Appearance { get; private set; }
	}
	public class GetCustomSummaryValueEventArgs : ColumnChangedEventArgs {
		public GetCustomSummaryValueEventArgs(TreeListNodes nodes, TreeListColumn column) : base(column) { Nodes = nodes; }
		public TreeListNodes Nodes { get; private set; }
		public object CustomValue { get; set; }
	}
	public class CompareNodeValuesEventArgs : ColumnChangedEventArgs {
		public CompareNodeValuesEventArgs(TreeListNode node1, TreeListNode node2, object nodeValue1, object nodeValue2, TreeListColumn column, SortOrder sortOrder, int result) : base(column) {
			Node1 = node1;
			Node2 = node2;
			NodeValue1 = nodeValue1;
			NodeValue2 = nodeValue2;
			SortOrder = sortOrder;
			Result = result;
		}
		public TreeListNode Node1 { get; private set; }
		public TreeListNode Node2 { get; private set; }
		public object NodeValue1 { get; private set; }
		public object NodeValue2 { get; private set; }
		public SortOrder SortOrder { get; private set; }
		public int Result { get; set; }
	}
	public class InvalidNodeExceptionEventArgs : InvalidValueExceptionEventArgs {
		TreeListNode node;
		public InvalidNodeExceptionEventArgs(Exception exception, string errorText, TreeListNode node) : base(exception, errorText, null) { this.node = node; }
		public TreeListNode Node { get { return node; } }
	}
	public class TreeListMenuEventArgs : EventArgs {
		public TreeListMenuEventArgs(TreeListMenu menu, Point point, bool allow) {
			Menu = menu;
			Point = point;
			Allow = allow;
		}
		public TreeListMenu Menu { get; set; }
		public Point Point { get; private set; }
		public bool Allow { get; set; }
	}
	public class TreeListMenuItemClickEventArgs : ColumnChangedEventArgs {
		public TreeListMenuItemClickEventArgs(TreeListColumn column, object menuItem) : base(column) { MenuItem = menuItem; }
		public object MenuItem { get; private set; }
		public bool Handled { get; set; }
	}
}
