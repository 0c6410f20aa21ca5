using DevExpress.XtraEditors.Container;

namespace DevExpress.XtraTreeList {
	public class TreeListContainerHelper : EditorContainerHelper {
		public TreeListContainerHelper(TreeList treeList) : base(treeList) { }
		public TreeList TreeList { get { return (TreeList)Owner; } }
	}
}
