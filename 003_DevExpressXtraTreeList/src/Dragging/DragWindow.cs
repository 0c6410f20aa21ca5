using System.Drawing;

namespace DevExpress.XtraTreeList.Dragging {
	/// <summary>
	/// The window that shows a dragged node; InvisiblePoint is the place that stands for no point.
	/// </summary>
	public class DragWindow {
		public static readonly Point InvisiblePoint = new Point(-10000, -10000);
	}
}
