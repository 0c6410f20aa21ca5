using System;
using System.Drawing;

namespace DevExpress.XtraTreeList.Menu {
	/// <summary>
	/// The tree list's context menu; its items and showing it are not done yet
	/// (NotImplementedException).
	/// </summary>
	public class TreeListMenu {
		TreeList treeList;
		public TreeListMenu(TreeList treeList) { this.treeList = treeList; }
		public TreeList TreeList { get { return treeList; } }
		public virtual void Show(Point point) { throw new NotImplementedException(); }
	}
}
