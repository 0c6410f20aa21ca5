/*
 * Places the tree list's horizontal and vertical scroll bars against the bottom and right edges of
 * a client rectangle. Setting either visibility flag or the client rectangle recomputes both bars'
 * bounds at once. When the other bar is visible, each bar is shortened by the other's thickness,
 * leaving the corner square free.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraTreeList.Scrolling {
	/// <summary>
	/// The tree list's two scroll bars: their ranges, positions and visibility, and their place
	/// along the right and bottom edges of the client rectangle.
	/// </summary>
	public class ScrollInfo {
		TreeList treeList;
		DevExpress.XtraEditors.HScrollBar hScroll = new DevExpress.XtraEditors.HScrollBar();
		DevExpress.XtraEditors.VScrollBar vScroll = new DevExpress.XtraEditors.VScrollBar();
		bool hScrollVisible, vScrollVisible;
		Rectangle clientRect;
		public ScrollInfo(TreeList treeList) {
			this.treeList = treeList;
			hScroll.Visible = vScroll.Visible = false;
		}
		public DevExpress.XtraEditors.HScrollBar HScroll { get { return hScroll; } }
		public DevExpress.XtraEditors.VScrollBar VScroll { get { return vScroll; } }
		/// <summary>
		/// The system's vertical scroll bar width serves as the thickness of both bars, including
		/// the horizontal bar's height.
		/// </summary>
		public int ScrollSize { get { return SystemInformation.VerticalScrollBarWidth; } }
		public bool HScrollVisible { get { return hScrollVisible; } set { hScrollVisible = value; UpdateBounds(); } }
		public bool VScrollVisible { get { return vScrollVisible; } set { vScrollVisible = value; UpdateBounds(); } }
		/// <summary>
		/// Negative ranges are clamped to 0 before they reach the bar's Maximum.
		/// </summary>
		public int HScrollRange { get { return hScroll.Maximum; } set { hScroll.Maximum = Math.Max(0, value); } }
		public int VScrollRange { get { return vScroll.Maximum; } set { vScroll.Maximum = Math.Max(0, value); } }
		/// <summary>
		/// Positions are passed straight to the bar with no clamping here; CheckHScroll trims the
		/// horizontal one.
		/// </summary>
		public int HScrollPos { get { return hScroll.Value; } set { hScroll.Value = value; } }
		public int VScrollPos { get { return vScroll.Value; } set { vScroll.Value = value; } }
		public Rectangle ClientRect { get { return clientRect; } set { clientRect = value; UpdateBounds(); } }
		/// <summary>
		/// The position stays where a whole page still fits in the range.
		/// </summary>
		public void CheckHScroll() {
			// Example: range 100 and LargeChange 20 give maxPos 80, so a position of 95 moves back
			// to 80. A range smaller than LargeChange gives 0.
			int maxPos = Math.Max(0, HScrollRange - hScroll.LargeChange);
			if(HScrollPos > maxPos) HScrollPos = maxPos;
		}
		void UpdateBounds() {
			int size = ScrollSize;
			vScroll.Bounds = new Rectangle(clientRect.Right - size, clientRect.Top, size, clientRect.Height - (hScrollVisible ? size : 0));
			hScroll.Bounds = new Rectangle(clientRect.Left, clientRect.Bottom - size, clientRect.Width - (vScrollVisible ? size : 0), size);
			// Bounds are set even while a bar stays hidden. A bar shows only when its flag is set
			// and the client rectangle is not empty.
			vScroll.Visible = vScrollVisible && !clientRect.IsEmpty;
			hScroll.Visible = hScrollVisible && !clientRect.IsEmpty;
		}
	}
}
