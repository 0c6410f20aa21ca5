/*
 * A print operation that descends only into expanded nodes and also requires node.Expanded on top
 * of the base CanPushNode check.
 */
using DevExpress.XtraTreeList.Printing;
using DevExpress.XtraTreeList.ViewInfo;


namespace DevExpress.XtraTreeList.Nodes.Operations  {
	internal class TreeListOperationPrintVisibleNode : TreeListOperationPrintEachNode {
		internal TreeListOperationPrintVisibleNode(DevExpress.XtraTreeList.TreeList treeList, TreeListPrinter printer, 
			TreeListViewInfo viewInfo, bool printTree, bool printImages) : 
			base(treeList, printer, viewInfo, printTree, printImages) {
		}
		public override bool NeedsVisitChildren(TreeListNode node) { 
			return node.Expanded; 
		}
		protected override bool CanPushNode(TreeListNode node) {	
			return base.CanPushNode(node) && node.Expanded;
		}
		
	}
}
