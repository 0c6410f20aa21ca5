/*
 * Base classes for operations run by TreeListNodesIterator. By default they walk all children,
 * iterate fully, never stop early and do nothing when finalized. The visible-node variant fixes
 * the first two settings.
 */
namespace DevExpress.XtraTreeList.Nodes.Operations {
	public abstract class TreeListOperation {
		public abstract void Execute(TreeListNode node);
		public virtual bool NeedsVisitChildren(TreeListNode node) { return true; }
		public virtual bool NeedsFullIteration { get { return true; } }
		public virtual bool CanContinueIteration(TreeListNode node) { return true; }
		public virtual void FinalizeOperation() { }
	}
	public abstract class TreeListVisibleNodeOperation : TreeListOperation {
		// supports full nodes iteration
		public sealed override bool NeedsVisitChildren(TreeListNode node) { return true; }
		public sealed override bool NeedsFullIteration { get { return true; } }
	}
}
