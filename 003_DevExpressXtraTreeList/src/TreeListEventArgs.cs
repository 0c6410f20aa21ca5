/*
 * Defines the delegates and argument objects that the tree list passes to its event handlers. Most
 * classes derive from NodeEventArgs or ColumnChangedEventArgs, so every argument carries the node
 * or column it concerns, and each subclass adds what its event reports. Read-only properties carry
 * facts from the raiser. Settable ones start from a value the raiser supplies and let handlers
 * replace it.
 */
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
	/// <summary>
	/// Handler signatures for the node, validation and menu events; each takes the sender and one
	/// of the argument classes below.
	/// </summary>
	public delegate void NodeEventHandler(object sender, NodeEventArgs e);
	public delegate void NodeChangedEventHandler(object sender, NodeChangedEventArgs e);
	public delegate void NodeClickEventHandler(object sender, NodeClickEventArgs e);
	public delegate void ValidateNodeEventHandler(object sender, ValidateNodeEventArgs e);
	public delegate void TreeListMenuEventHandler(object sender, TreeListMenuEventArgs e);
	public delegate void TreeListMenuItemClickEventHandler(object sender, TreeListMenuItemClickEventArgs e);

	/// <summary>
	/// Base of the node events; the node is fixed at construction and cannot be replaced by a
	/// handler.
	/// </summary>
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
	/// <summary>
	/// CanExpand starts as the caller's canExpand value and a handler may change it; the collapse,
	/// drag and focus arguments below follow the same pattern.
	/// </summary>
	public class BeforeExpandEventArgs : NodeEventArgs {
		public BeforeExpandEventArgs(TreeListNode node, bool canExpand) : base(node) { CanExpand = canExpand; }
		bool canExpand;
		public bool CanExpand { get { return canExpand; } set { canExpand = value; } }
	}
	public class BeforeCollapseEventArgs : NodeEventArgs {
		public BeforeCollapseEventArgs(TreeListNode node, bool canCollapse) : base(node) { CanCollapse = canCollapse; }
		bool canCollapse;
		public bool CanCollapse { get { return canCollapse; } set { canCollapse = value; } }
	}
	public class BeforeDragNodeEventArgs : NodeEventArgs {
		public BeforeDragNodeEventArgs(TreeListNode node, bool canDrag) : base(node) { CanDrag = canDrag; }
		bool canDrag;
		public bool CanDrag { get { return canDrag; } set { canDrag = value; } }
	}
	/// <summary>
	/// Carries both ends of the focus move: OldNode is the node being left, and Node, from the
	/// base, is the one to focus.
	/// </summary>
	public class BeforeFocusNodeEventArgs : NodeEventArgs {
		TreeListNode oldNode;
		public BeforeFocusNodeEventArgs(TreeListNode oldNode, TreeListNode node, bool canFocus) : base(node) {
			this.oldNode = oldNode;
			CanFocus = canFocus;
		}
		public TreeListNode OldNode { get { return oldNode; } }
		bool canFocus;
		public bool CanFocus { get { return canFocus; } set { canFocus = value; } }
	}
	public class FocusedNodeChangedEventArgs : NodeEventArgs {
		TreeListNode oldNode;
		public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) : base(node) { this.oldNode = oldNode; }
		public TreeListNode OldNode { get { return oldNode; } }
	}
	public class CalcNodeHeightEventArgs : NodeEventArgs {
		public CalcNodeHeightEventArgs(TreeListNode node, int nodeHeight) : base(node) { NodeHeight = nodeHeight; }
		int nodeHeight;
		public int NodeHeight { get { return nodeHeight; } set { nodeHeight = value; } }
	}
	/// <summary>
	/// PtClient is fixed, while ImageIndex starts at the caller's value and can be changed.
	/// </summary>
	public class CalcNodeDragImageIndexEventArgs : NodeEventArgs {
		public CalcNodeDragImageIndexEventArgs(TreeListNode node, Point point, int imageIndex) : base(node) {
			this.ptClient = point;
			ImageIndex = imageIndex;
		}
		Point ptClient;
		public Point PtClient { get { return ptClient; } }
		int imageIndex;
		public int ImageIndex { get { return imageIndex; } set { imageIndex = value; } }
	}
	public class GetStateImageEventArgs : NodeEventArgs {
		public GetStateImageEventArgs(TreeListNode node, int imageIndex) : base(node) { NodeImageIndex = imageIndex; }
		int nodeImageIndex;
		public int NodeImageIndex { get { return nodeImageIndex; } set { nodeImageIndex = value; } }
	}
	/// <summary>
	/// Reuses the base's settable NodeImageIndex for the image and adds a read-only FocusedNode
	/// flag.
	/// </summary>
	public class GetSelectImageEventArgs : GetStateImageEventArgs {
		public GetSelectImageEventArgs(TreeListNode node, int imageIndex, bool focusedNode) : base(node, imageIndex) { this.focusedNode = focusedNode; }
		bool focusedNode;
		public bool FocusedNode { get { return focusedNode; } }
	}
	public class GetPreviewTextEventArgs : NodeEventArgs {
		public GetPreviewTextEventArgs(TreeListNode node, string previewText) : base(node) { PreviewText = previewText; }
		string previewText;
		public string PreviewText { get { return previewText; } set { previewText = value; } }
	}
	public class ValidateNodeEventArgs : NodeEventArgs {
		/// <summary>
		/// With no handler, or with a handler that changes nothing, the arguments report a valid
		/// node with no message.
		/// </summary>
		public ValidateNodeEventArgs(TreeListNode node) : base(node) { Valid = true; ErrorText = string.Empty; }
		bool valid;
		public bool Valid { get { return valid; } set { valid = value; } }
		string errorText;
		public string ErrorText { get { return errorText; } set { errorText = value; } }
	}
	/// <summary>
	/// NodeID and Owner are read-only inputs; Node starts null and stays null unless a handler
	/// assigns one.
	/// </summary>
	public class CreateCustomNodeEventArgs : EventArgs {
		public CreateCustomNodeEventArgs(int nodeID, TreeListNodes owner) {
			this.nodeID = nodeID;
			this.owner = owner;
		}
		int nodeID;
		public int NodeID { get { return nodeID; } }
		TreeListNodes owner;
		public TreeListNodes Owner { get { return owner; } }
		TreeListNode node;
		public TreeListNode Node { get { return node; } set { node = value; } }
	}
	/// <summary>
	/// Base of the column events; CellValueChangedEventArgs adds a node and a Value that has no
	/// setter.
	/// </summary>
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
			this.node = node;
			this.value = value;
		}
		TreeListNode node;
		public TreeListNode Node { get { return node; } }
		object value;
		public object Value { get { return value; } }
	}
	/// <summary>
	/// Derives from ColumnChangedEventArgs and keeps its own node and value fields, so unlike
	/// CellValueChangedEventArgs its Value can be replaced by a handler.
	/// </summary>
	public class GetNodeDisplayValueEventArgs : ColumnChangedEventArgs {
		public GetNodeDisplayValueEventArgs(TreeListColumn column, TreeListNode node, object value) : base(column) {
			this.node = node;
			Value = value;
		}
		TreeListNode node;
		public TreeListNode Node { get { return node; } }
		object value;
		/// <summary>
		/// this.value is needed in the setter, where the bare name value is the implicit parameter;
		/// value = value would assign the parameter to itself and leave the field unchanged.
		/// </summary>
		public object Value { get { return this.value; } set { this.value = value; } }
	}
	public class GetCustomNodeCellEditEventArgs : CellValueChangedEventArgs {
		/// <summary>
		/// Passes null as the base value, so Value is always null here; the editor is carried in
		/// the settable RepositoryItem instead.
		/// </summary>
		public GetCustomNodeCellEditEventArgs(TreeListColumn column, TreeListNode node, RepositoryItem repositoryItem) : base(column, node, null) { RepositoryItem = repositoryItem; }
		RepositoryItem repositoryItem;
		public RepositoryItem RepositoryItem { get { return repositoryItem; } set { repositoryItem = value; } }
	}
	public class GetCustomNodeCellStyleEventArgs : CellValueChangedEventArgs {
		/// <summary>
		/// Also passes null as Value. Appearance has no setter, so a handler changes the given
		/// object's properties instead of substituting a new one.
		/// </summary>
		public GetCustomNodeCellStyleEventArgs(TreeListColumn column, TreeListNode node, AppearanceObject appearance) : base(column, node, null) { this.appearance = appearance; }
		AppearanceObject appearance;
		public AppearanceObject Appearance { get { return appearance; } }
	}
	public class GetCustomSummaryValueEventArgs : ColumnChangedEventArgs {
		/// <summary>
		/// CustomValue starts null and stays null unless a handler assigns a value; Nodes and the
		/// column are read-only.
		/// </summary>
		public GetCustomSummaryValueEventArgs(TreeListNodes nodes, TreeListColumn column) : base(column) { this.nodes = nodes; }
		TreeListNodes nodes;
		public TreeListNodes Nodes { get { return nodes; } }
		object customValue;
		public object CustomValue { get { return customValue; } set { customValue = value; } }
	}
	public class CompareNodeValuesEventArgs : ColumnChangedEventArgs {
		/// <summary>
		/// Both nodes and their values arrive together with the column and sort order; only Result
		/// is writable, and it starts from the caller's result.
		/// </summary>
		public CompareNodeValuesEventArgs(TreeListNode node1, TreeListNode node2, object nodeValue1, object nodeValue2, TreeListColumn column, SortOrder sortOrder, int result) : base(column) {
			this.node1 = node1;
			this.node2 = node2;
			this.nodeValue1 = nodeValue1;
			this.nodeValue2 = nodeValue2;
			this.sortOrder = sortOrder;
			Result = result;
		}
		TreeListNode node1;
		public TreeListNode Node1 { get { return node1; } }
		TreeListNode node2;
		public TreeListNode Node2 { get { return node2; } }
		object nodeValue1;
		public object NodeValue1 { get { return nodeValue1; } }
		object nodeValue2;
		public object NodeValue2 { get { return nodeValue2; } }
		SortOrder sortOrder;
		public SortOrder SortOrder { get { return sortOrder; } }
		int result;
		public int Result { get { return result; } set { result = value; } }
	}
	public class InvalidNodeExceptionEventArgs : InvalidValueExceptionEventArgs {
		TreeListNode node;
		/// <summary>
		/// Passes the exception and error text to the base with null as its third argument, and
		/// adds the node.
		/// </summary>
		public InvalidNodeExceptionEventArgs(Exception exception, string errorText, TreeListNode node) : base(exception, errorText, null) { this.node = node; }
		public TreeListNode Node { get { return node; } }
	}
	public class TreeListMenuEventArgs : EventArgs {
		/// <summary>
		/// Menu and Allow are settable, both starting from the caller's values; Point stays fixed.
		/// </summary>
		public TreeListMenuEventArgs(TreeListMenu menu, Point point, bool allow) {
			Menu = menu;
			this.point = point;
			Allow = allow;
		}
		TreeListMenu menu;
		public TreeListMenu Menu { get { return menu; } set { menu = value; } }
		Point point;
		public Point Point { get { return point; } }
		bool allow;
		public bool Allow { get { return allow; } set { allow = value; } }
	}
	public class TreeListMenuItemClickEventArgs : ColumnChangedEventArgs {
		/// <summary>
		/// Handled starts false, the default for bool, and changes only if a handler sets it.
		/// </summary>
		public TreeListMenuItemClickEventArgs(TreeListColumn column, object menuItem) : base(column) { this.menuItem = menuItem; }
		object menuItem;
		public object MenuItem { get { return menuItem; } }
		bool handled;
		public bool Handled { get { return handled; } set { handled = value; } }
	}
}
