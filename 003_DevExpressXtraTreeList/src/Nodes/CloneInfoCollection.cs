using System.Collections;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace DevExpress.XtraTreeList.Nodes {
	/// <summary>
	/// Nodes kept aside from the tree. Their ids follow the records as the tree's nodes do, and
	/// they go when the collection above them is cleared.
	/// </summary>
	public class CloneInfoCollection : CollectionBase {
		public void Add(TreeListNode node) { InnerList.Add(node); }
		internal void OnClearNodes(TreeListNodes nodes) {
			for(int n = Count - 1; n >= 0; n--)
				if(((TreeListNode)InnerList[n]).HasAsParent(nodes.ParentNode)) RemoveAt(n);
		}
		internal void SynchronizeID(TreeListOperationSynchronizeNodesID op) {
			foreach(TreeListNode node in InnerList) op.Execute(node);
		}
	}
}
