/*
 * Counting operations run by the walk that executes only nodes with children.
 * TreeListOperationCount starts from the root count and adds the children of expanded nodes,
 * descending only through expanded ones. With 3 roots, one of them expanded with 2 children, the
 * count is 5.
 */
namespace DevExpress.XtraTreeList.Nodes.Operations {
	public class TreeListOperationCount : TreeListOperation {
		protected int fCount = 0;
		public TreeListOperationCount(TreeListNodes rootNodes) {
			this.fCount = rootNodes.Count;
		}
		public override void Execute(TreeListNode node) {
			if (!node.Expanded) return;
			this.fCount += node.Nodes.Count;
		}
		public override bool NeedsVisitChildren(TreeListNode node) { 
			return node.Expanded; 
		}
		public override bool NeedsFullIteration { get { return false; } }
		public int Count { get { return this.fCount; } }
	}

	
	public class TreeListOperationFullCount : TreeListOperationCount {
		public TreeListOperationFullCount(TreeListNodes rootNodes) : base(rootNodes) { }
		/// <summary>
		/// Children are added whether or not their parent is expanded.
		/// </summary>
		public override void Execute(TreeListNode node) {
			this.fCount += node.Nodes.Count;
		}
		public override bool NeedsVisitChildren(TreeListNode node) { 
			return true; 
		}
	}

	public class TreeListOperationCountWithParent : TreeListOperationFullCount {
		public TreeListOperationCountWithParent(TreeListNodes children) : base(children) {
			// One more than the full count of the given collection.
			fCount++;
		}
	}
	
	public class TreeListOperationGroupNodesCount : TreeListOperation {
		public int Count;
		public TreeListOperationGroupNodesCount() {
			Count = 0;
		}
		/// <summary>
		/// Counts the nodes with children that are reached through expanded parents, roots
		/// included.
		/// </summary>
		public override void Execute(TreeListNode node) {
			Count ++;
		}
		public override bool NeedsVisitChildren(TreeListNode node) { 
			return node.Expanded; 
		}
		public override bool NeedsFullIteration { get { return false; } }
	}
}
