/*
 * Applies a TreeListOperation to the nodes of one tree list. It walks the nodes depth-first,
 * either over every node or only over nodes that have children, and the operation's
 * NeedsFullIteration picks which. A second path applies a visible-node operation to the run of
 * visible nodes between two endpoints. That path steps with GetNextVisible or GetPrevVisible,
 * which treat a node hidden under a collapsed ancestor as that ancestor. The public entry points
 * call FinalizeOperation in a finally block, so an operation can build up state across Execute
 * calls and settle it there.
 */
using System;
namespace DevExpress.XtraTreeList.Nodes.Operations {
	public class TreeListNodesIterator {
		protected TreeList fTreeList;
		/// <summary>
		/// The inner flag is ignored; this only forwards to the protected constructor.
		/// </summary>
		internal TreeListNodesIterator(TreeList treeList, bool inner) : this(treeList) { }
		protected TreeListNodesIterator(TreeList treeList) {
			if (treeList == null) 
				throw new System.NullReferenceException("Can't create TreeListNodesIterator instance.");
			this.fTreeList = treeList;
		}
		public virtual void DoOperation(TreeListOperation operation) {
			DoLocalOperation(operation, this.fTreeList.Nodes);
		}
		public virtual void DoLocalOperation(TreeListOperation operation, TreeListNodes nodes) {
			if(nodes == null) return;
			if(operation == null) return;
			// A collection owned by a different tree list is skipped, and FinalizeOperation is
			// then not called.
			if(!object.ReferenceEquals(nodes.TreeList, this.fTreeList)) return;
			try {
				if (operation.NeedsFullIteration)
					VisitAllNodes(nodes, operation);
				else
					VisitParentNodes(nodes, operation);
			} finally {
				operation.FinalizeOperation();
			}
		}
		protected virtual void VisitAllNodes(TreeListNodes nodes, TreeListOperation operation) {
			int count = nodes.Count;
			for(int n = 0; n < count; n++) {
				TreeListNode node = nodes[n]; 
				// A false result ends only the loop at this depth, so the calling level goes on
				// with its next sibling.
				if (!operation.CanContinueIteration(node)) return;
				operation.Execute(node);
				// Execute runs before the children are checked, so an Execute that changes the
				// node can change whether its children are walked.
				if (node.HasChildren && operation.NeedsVisitChildren(node)) {
					VisitAllNodes(node.Nodes, operation);
				}
			}	
		}
		protected virtual void VisitParentNodes(TreeListNodes nodes, TreeListOperation operation) {
			int count = nodes.Count;
			for(int n = 0; n < count; n++) {
				TreeListNode node = nodes[n]; 
				if (!operation.CanContinueIteration(node)) return;
				// Leaves still go through CanContinueIteration, but Execute is called only on
				// nodes that have children.
				if (node.HasChildren) {
					operation.Execute(node);
					if (operation.NeedsVisitChildren(node)) 
						VisitParentNodes(node.Nodes, operation);
				}
			}
		}
		// Visible nodes methods
		public virtual void DoVisibleNodesOperation(TreeListVisibleNodeOperation operation, 
			TreeListNode visibleNodeFrom, 
			TreeListNode visibleNodeTo) {
			if(operation == null) return;
			// Any null, foreign or hidden endpoint makes the call do nothing, without
			// FinalizeOperation.
			if(visibleNodeFrom == null || !object.ReferenceEquals(visibleNodeFrom.TreeList, this.fTreeList)) return;
			if(visibleNodeTo == null || !object.ReferenceEquals(visibleNodeTo.TreeList, this.fTreeList)) return;
			if(!TreeList.IsNodeVisible(visibleNodeFrom)) return;
			if(!TreeList.IsNodeVisible(visibleNodeTo)) return;
			if (object.ReferenceEquals(visibleNodeFrom, visibleNodeTo)) {
				try {
					operation.Execute(visibleNodeFrom);
				} finally {
					operation.FinalizeOperation();
				}
				return;
			}
			// With different roots, the root positions decide the direction. Under a single root,
			// a start at the root runs downward and an end at the root runs upward. Otherwise the
			// visible indexes decide it.
			bool ascending = false;
			if (!object.ReferenceEquals(visibleNodeFrom.RootNode, visibleNodeTo.RootNode)) {
				if (this.fTreeList.Nodes.IndexOf(visibleNodeFrom.RootNode) < this.fTreeList.Nodes.IndexOf(visibleNodeTo.RootNode))
					ascending = true;
			} else {
				if (object.ReferenceEquals(visibleNodeFrom.RootNode, visibleNodeFrom))
					ascending = true;
				else if (object.ReferenceEquals(visibleNodeTo.RootNode, visibleNodeTo))
					ascending = false;
				else {
					int indexFrom = this.fTreeList.GetVisibleIndexByNode(visibleNodeFrom);
					int indexTo = this.fTreeList.GetVisibleIndexByNode(visibleNodeTo);
					ascending = indexFrom < indexTo;
				}
			}
			try {
				if(ascending) VisitForwardVisibleNodes(operation, visibleNodeFrom, visibleNodeTo);
				else VisitBackwardVisibleNodes(operation, visibleNodeTo, visibleNodeFrom);
			} finally {
				operation.FinalizeOperation();
			}
		}
		protected virtual void VisitForwardVisibleNodes(TreeListVisibleNodeOperation operation, TreeListNode upNode, TreeListNode downNode) {
			// The first node runs without a CanContinueIteration check. The loop ends after
			// downNode runs or when no next visible node is left.
			operation.Execute(upNode);
			do {
				upNode = GetNextVisible(upNode);
				if (upNode == null) return;
				if (!operation.CanContinueIteration(upNode)) return;
				operation.Execute(upNode);
			} while(!object.ReferenceEquals(upNode, downNode));
		}
		protected virtual void VisitBackwardVisibleNodes(TreeListVisibleNodeOperation operation, TreeListNode upNode, TreeListNode downNode) {
			operation.Execute(downNode);
			do {
				downNode = GetPrevVisible(downNode);
				if (downNode == null) return;
				if (!operation.CanContinueIteration(downNode)) return;
				operation.Execute(downNode);
			} while(!object.ReferenceEquals(upNode, downNode));
		}
		#region node visibility stuff
		private static TreeListNode GetNearestVisibleNode(TreeListNode node) {
			// A hidden node maps to its topmost collapsed ancestor, because the loop keeps
			// overwriting the_node up to the root. For collapsed A over collapsed B over C, C maps
			// to A.
			if(TreeList.IsNodeVisible(node)) return node;
			TreeListNode the_node = node;
			for(TreeListNode parent_node = node.ParentNode; parent_node != null; parent_node = parent_node.ParentNode) {
				if (!parent_node.Expanded)
					the_node = parent_node;
			}
			return the_node;
		}
		public static TreeListNode GetNextVisible(TreeListNode node) {
			if(node == null) return null;
			node = GetNearestVisibleNode(node);
			// An expanded node's first child comes right after it.
			if (node.Expanded && node.Nodes.Count > 0)
				return node.Nodes[0];
			TreeList tl = node.TreeList;
			TreeListNodes parentnodes;
			int index;
			if (node.ParentNode != null) {
				parentnodes = node.owner;
				// A last child climbs to its parent until a node with a following sibling is
				// found; that sibling is the result.
				while (object.ReferenceEquals(node, parentnodes.LastNode)) {
					if (object.ReferenceEquals(parentnodes, tl.Nodes))
						return null;
					if (node.ParentNode == null)
						return null;
					node = node.ParentNode;
					parentnodes = node.owner;
				}
				index = parentnodes.IndexOf(node);
				return parentnodes[index + 1];
			} else {
				// A root node's successor is the next root, or null after the last root.
				if (object.ReferenceEquals(tl.Nodes.LastNode, node))
					return null;
				int rootIndex = tl.Nodes.IndexOf(node);
				return tl.Nodes[rootIndex + 1];
			}
		}
		public static TreeListNode GetPrevVisible(TreeListNode node) {
			if(node == null) return null;
			node = GetNearestVisibleNode(node);
			if (object.ReferenceEquals(node, node.TreeList.Nodes.FirstNode))
				return null;
			TreeListNodes parentnodes = node.owner;
			// The previous sibling's deepest last descendant, reached through expanded nodes,
			// comes before this node; a first child is preceded by its parent.
			if (!object.ReferenceEquals(node, parentnodes.FirstNode)) {
				int index = parentnodes.IndexOf(node);
				node = parentnodes[index - 1];
				while (node.Expanded && node.HasChildren) {
					node = node.Nodes.LastNode;
				}
				return node;
			} else return node.ParentNode;
		}
		#endregion
	}
}
