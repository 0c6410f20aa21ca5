/*
 * Sets Expanded to one fixed value on each node with children, because it turns off full
 * iteration.
 */
namespace DevExpress.XtraTreeList.Nodes.Operations {
	public class TreeListOperationCollapseExpand : TreeListOperation {
		private bool col_exp;
		public TreeListOperationCollapseExpand(bool expand) {
			col_exp = expand;
		}
		public override void Execute(TreeListNode node) {
			node.Expanded = col_exp;
		}
		public override bool NeedsFullIteration { get { return false; } }	
	}
}
