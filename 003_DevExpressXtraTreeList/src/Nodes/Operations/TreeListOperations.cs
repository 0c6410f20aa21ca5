using System;
using System.Collections;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Printing;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList.Nodes.Operations {
	public class TreeListOperationFindNodeByID : TreeListOperation {
		int nodeID;
		TreeListNode node;
		public TreeListOperationFindNodeByID(int nodeID) { this.nodeID = nodeID; }
		public TreeListNode Node { get { return node; } }
		public override void Execute(TreeListNode node) {
			if(node.Id == nodeID) this.node = node;
		}
		public override bool CanContinueIteration(TreeListNode node) { return this.node == null; }
	}

	public class TreeListOperationFindNodeByFieldValue : TreeListOperation {
		object value;
		string fieldName;
		TreeListNode node;
		public TreeListOperationFindNodeByFieldValue(object value, string fieldName) {
			this.value = value;
			this.fieldName = fieldName;
		}
		public TreeListNode Node { get { return node; } }
		public override void Execute(TreeListNode node) {
			if(NodesComparer.InternalCompare(node[fieldName], value) == 0) this.node = node;
		}
		public override bool CanContinueIteration(TreeListNode node) { return this.node == null; }
	}

	/// <summary>
	/// Run over the children of a node being deleted: each leaves the selection and the node
	/// height cache together with it.
	/// </summary>
	public class TreeListOperationDeleteNodes : TreeListOperation {
		TreeList treeList;
		public TreeListOperationDeleteNodes(TreeList treeList) { this.treeList = treeList; }
		public override void Execute(TreeListNode node) {
			if(treeList.Selection.Contains(node)) treeList.Selection.InternalRemove(node);
			treeList.RemoveNodeHeight(node);
		}
	}

	/// <summary>
	/// Moves the children of a node being deleted to the root level. They are collected while
	/// the iterator walks their list and moved at the end, so that the walk is not disturbed.
	/// </summary>
	public class TreeListOperationMoveChildNodesToRoot : TreeListOperation {
		TreeListNode parentNode;
		ArrayList children = new ArrayList();
		public TreeListOperationMoveChildNodesToRoot(TreeListNode parentNode) { this.parentNode = parentNode; }
		public override void Execute(TreeListNode node) { children.Add(node); }
		public override bool NeedsVisitChildren(TreeListNode node) { return false; }
		public override void FinalizeOperation() {
			TreeListNodes rootNodes = parentNode.TreeList.Nodes;
			foreach(TreeListNode node in children) {
				parentNode.Nodes.remove(node);
				rootNodes._add(node);
				node.owner = rootNodes;
			}
		}
	}

	/// <summary>
	/// Clones every node it visits into the clone of the node's parent collection, so that a
	/// whole branch under sourceNodes is copied under destinationNodes.
	/// </summary>
	public class TreeListOperationCloneChildren : TreeListOperation {
		Hashtable clones = new Hashtable();
		public TreeListOperationCloneChildren(TreeListNodes destinationNodes, TreeListNodes sourceNodes) {
			clones[sourceNodes] = destinationNodes;
		}
		public override void Execute(TreeListNode node) {
			TreeListNodes destination = (TreeListNodes)clones[node.owner];
			TreeListNode clone = (TreeListNode)node.Clone();
			destination._add(clone);
			clone.owner = destination;
			if(destination.ParentNode != null) destination.ParentNode.HasChildren = true;
			clones[node.Nodes] = clone.Nodes;
		}
	}

	public class TreeListOperationDeleteNodeFromSelection : TreeListOperation {
		TreeListMultiSelection selection;
		public TreeListOperationDeleteNodeFromSelection(TreeListMultiSelection selection) { this.selection = selection; }
		public override void Execute(TreeListNode node) {
			if(selection.Contains(node)) selection.InternalRemove(node);
		}
	}

	/// <summary>
	/// Keeps the expanded state of the nodes by their key value (their Id when they have no key),
	/// so that it can be given back to the nodes built again from the same records.
	/// </summary>
	public class TreeListOperationSaveNodesData : TreeListOperation {
		Hashtable nodesData = new Hashtable();
		public Hashtable NodesData { get { return nodesData; } }
		internal static object GetNodeKey(TreeListNode node) {
			object key = node[node.TreeList.KeyFieldName];
			return key == null ? node.Id : key;
		}
		public override void Execute(TreeListNode node) { nodesData[GetNodeKey(node)] = node.Expanded; }
	}

	public class TreeListOperationRestoreNodesData : TreeListOperation {
		Hashtable nodesData;
		public TreeListOperationRestoreNodesData(Hashtable nodesData) { this.nodesData = nodesData; }
		public override void Execute(TreeListNode node) {
			object expanded = nodesData[TreeListOperationSaveNodesData.GetNodeKey(node)];
			if(expanded != null) node.Expanded = (bool)expanded;
		}
	}

	/// <summary>
	/// Shifts by step the ids of the nodes whose record index is indexFrom or more, after records
	/// were inserted or removed before them.
	/// </summary>
	public class TreeListOperationSynchronizeNodesID : TreeListOperation {
		int indexFrom, step;
		public TreeListOperationSynchronizeNodesID(int indexFrom, int step) {
			this.indexFrom = indexFrom;
			this.step = step;
		}
		public override void Execute(TreeListNode node) {
			if(node.Id >= indexFrom) node.SetId(node.Id + step);
		}
	}

	/// <summary>
	/// The widest of the column's caption and the nodes' texts, in the first column with the
	/// node's indent and images; with BestFitVisibleOnly only the nodes that can be seen count.
	/// </summary>
	public class TreeListOperationColumnBestWidth : TreeListOperation {
		TreeList treeList;
		TreeListColumn column;
		int bestWidth;
		public TreeListOperationColumnBestWidth(TreeList treeList, TreeListColumn column) {
			this.treeList = treeList;
			this.column = column;
			bestWidth = Measure(treeList.ViewInfo.PaintAppearance.HeaderPanel, column.Caption) + 20;
		}
		public int BestWidth { get { return Math.Max(bestWidth, column.MinWidth); } }
		public override bool NeedsVisitChildren(TreeListNode node) { return !treeList.BestFitVisibleOnly || node.Expanded; }
		public override void Execute(TreeListNode node) {
			int indent = 0;
			if(column.VisibleIndex == 0) {
				indent = treeList.ViewInfo.GetIndentCount(node) * treeList.TreeLevelWidth;
				if(treeList.SelectImageList != null) indent += treeList.SelectImageList.ImageSize.Width + 2;
				if(treeList.StateImageList != null) indent += treeList.StateImageList.ImageSize.Width + 2;
			}
			bestWidth = Math.Max(bestWidth, indent + Measure(treeList.ViewInfo.PaintAppearance.Row, treeList.InternalGetNodeDisplayText(node, column)) + CellInfo.CellTextIndent * 2 + 2);
		}
		int Measure(DevExpress.Utils.AppearanceObject appearance, string text) {
			return (int)Math.Ceiling(appearance.CalcTextSize(treeList.ViewInfo.GInfo.Graphics, text, 0).Width);
		}
	}
}
