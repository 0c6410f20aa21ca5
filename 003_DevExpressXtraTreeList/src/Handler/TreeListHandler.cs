using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Handler {
	/// <summary>
	/// Turns mouse and keyboard input into tree list actions and keeps the control's state; the
	/// input handling and hit testing are not done yet (NotImplementedException).
	/// </summary>
	public class TreeListHandler : IDisposable {
		TreeList treeList;
		TreeListState state = TreeListState.Regular;
		public TreeListHandler(TreeList treeList) { this.treeList = treeList; }
		public TreeListState State { get { return state; } }
		public virtual void SetControlState(TreeListState value) {
			if(state == value) return;
			state = value;
			treeList.RaiseStateChanged();
		}
		/// <summary>
		/// The rows show which nodes are selected, so they are drawn again.
		/// </summary>
		public virtual void OnSelectionChanged() { treeList.InvalidateNodes(); }
		public virtual TreeListHitTest GetHitTest(Point pt) { throw new NotImplementedException(); }
		public virtual bool IsComponentSelected(object component) { throw new NotImplementedException(); }
		public virtual bool ProcessChildControlKey(KeyEventArgs e) { throw new NotImplementedException(); }
		public virtual void OnKeyDown(KeyEventArgs e) { throw new NotImplementedException(); }
		public virtual void OnMouseDown(MouseEventArgs e) { throw new NotImplementedException(); }
		public virtual void OnMouseMove(MouseEventArgs e) { throw new NotImplementedException(); }
		public virtual void OnMouseUp(MouseEventArgs e) { throw new NotImplementedException(); }
		public virtual void Dispose() { }
	}

	public class TreeListHitTest {
		public HitInfoType HitInfoType { get; set; }
		public TreeListNode Node { get; set; }
		public TreeListColumn Column { get; set; }
		public Point MousePoint { get; set; }
	}
}

namespace DevExpress.XtraTreeList {
	using DevExpress.XtraTreeList.Handler;

	public class TreeListHitInfo {
		TreeListHitTest hitTest;
		public TreeListHitInfo(TreeListHitTest hitTest) { this.hitTest = hitTest; }
		public HitInfoType HitInfoType { get { return hitTest.HitInfoType; } }
		public TreeListNode Node { get { return hitTest.Node; } }
		public TreeListColumn Column { get { return hitTest.Column; } }
		public Point MousePoint { get { return hitTest.MousePoint; } }
	}
}
