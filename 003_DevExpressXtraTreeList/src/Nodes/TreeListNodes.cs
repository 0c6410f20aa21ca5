using System;
using System.Collections;

namespace DevExpress.XtraTreeList.Nodes {
	/// <summary>
	/// The child nodes of one node, or the root nodes of a tree list. The lower-case members change
	/// the list only; the tree list keeps owners, counters and focus in step around them.
	/// </summary>
	public class TreeListNodes : IEnumerable {
		TreeList treeList;
		TreeListNode parentNode;
		ArrayList nodes = new ArrayList();
		public TreeListNodes(TreeList treeList) : this(treeList, null) { }
		internal TreeListNodes(TreeList treeList, TreeListNode parentNode) {
			this.treeList = treeList;
			this.parentNode = parentNode;
		}
		public TreeList TreeList { get { return parentNode != null ? parentNode.TreeList : treeList; } }
		public TreeListNode ParentNode { get { return parentNode; } }
		public int Count { get { return nodes.Count; } }
		public TreeListNode this[int index] { get { return (TreeListNode)nodes[index]; } }
		public TreeListNode FirstNode { get { return Count > 0 ? this[0] : null; } }
		public TreeListNode LastNode { get { return Count > 0 ? this[Count - 1] : null; } }
		public int IndexOf(TreeListNode node) { return nodes.IndexOf(node); }
		public IEnumerator GetEnumerator() { return nodes.GetEnumerator(); }
		/// <summary>
		/// The tree list removes the nodes of an unbound tree with their records; the nodes of a
		/// bound tree, whose records stay in the data source, are detached here.
		/// </summary>
		public virtual void Clear() {
			if(TreeList != null) TreeList.OnClearNodes(this);
			if(Count == 0) return;
			foreach(TreeListNode node in nodes) node.owner = null;
			nodes.Clear();
			if(TreeList != null) TreeList.OnClearNodesComplete(this);
		}
		/// <summary>
		/// A stable sort, so that nodes the comparer finds equal keep their order.
		/// </summary>
		internal void SortNodes(NodesComparer comparer) {
			if(Count < 2) return;
			comparer.BeforeSort();
			try {
				for(int i = 1; i < nodes.Count; i++) {
					TreeListNode node = (TreeListNode)nodes[i];
					int j = i;
					for(; j > 0 && comparer.Compare((TreeListNode)nodes[j - 1], node) > 0; j--)
						nodes[j] = nodes[j - 1];
					nodes[j] = node;
				}
			}
			finally {
				comparer.AfterSort();
			}
		}
		internal TreeListNode add(int nodeID) {
			TreeListNode node = TreeList.CreateNode(nodeID, this);
			_add(node);
			return node;
		}
		internal void _add(TreeListNode node) { nodes.Add(node); }
		internal void _insert(int index, TreeListNode node) { nodes.Insert(index, node); }
		internal void remove(TreeListNode node) { nodes.Remove(node); }
		internal void removeAt(int index) {
			this[index].owner = null;
			nodes.RemoveAt(index);
		}
	}
}
