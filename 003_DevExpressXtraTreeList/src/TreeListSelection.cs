using System;
using System.Collections;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList {
	/// <summary>
	/// The selected nodes. The public members tell the tree list, which repaints and raises
	/// SelectionChanged; the internal ones change the list quietly, for callers that raise the
	/// event themselves or need none.
	/// </summary>
	public class TreeListMultiSelection : IEnumerable {
		TreeList treeList;
		ArrayList nodes = new ArrayList();
		public TreeListMultiSelection(TreeList treeList) { this.treeList = treeList; }
		public int Count { get { return nodes.Count; } }
		public TreeListNode this[int index] { get { return (TreeListNode)nodes[index]; } }
		public bool Contains(TreeListNode node) { return nodes.Contains(node); }
		public IEnumerator GetEnumerator() { return nodes.GetEnumerator(); }
		/// <summary>
		/// Without MultiSelect the node replaces the selection.
		/// </summary>
		public void Add(TreeListNode node) {
			if(node == null || Contains(node)) return;
			if(!treeList.OptionsSelection.MultiSelect) nodes.Clear();
			nodes.Add(node);
			OnChanged();
		}
		public void Remove(TreeListNode node) {
			if(!Contains(node)) return;
			nodes.Remove(node);
			OnChanged();
		}
		public void Set(TreeListNode node) {
			InternalSet(node);
			OnChanged();
		}
		public void Clear() {
			if(Count == 0) return;
			nodes.Clear();
			OnChanged();
		}
		internal void InternalSet(TreeListNode node) {
			nodes.Clear();
			if(node != null) nodes.Add(node);
		}
		internal void InternalRemove(TreeListNode node) { nodes.Remove(node); }
		internal void InternalClear() { nodes.Clear(); }
		void OnChanged() {
			treeList.OnSelectionChanged();
			treeList.RaiseSelectionChanged();
		}
	}
}
