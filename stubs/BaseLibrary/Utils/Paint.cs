// Stand-in for the base library's paint object: it brackets the painting on a Graphics and
// fills rectangles; the print paint object does the same on a printer's Graphics.
using System.Drawing;

namespace DevExpress.Utils.Paint {
	public class XPaint {
		static XPaint graphics = new XPaint();
		int paintCount;
		public static XPaint Graphics { get { return graphics; } }
		public virtual void BeginPaint(System.Drawing.Graphics g) { paintCount++; }
		public virtual void EndPaint(System.Drawing.Graphics g) { paintCount--; }
		public virtual void FillRectangle(System.Drawing.Graphics g, Brush brush, Rectangle r) {
			if(r.Width > 0 && r.Height > 0) g.FillRectangle(brush, r);
		}
	}

	public class XPrintPaint : XPaint {
	}
}
