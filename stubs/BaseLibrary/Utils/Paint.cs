// Stand-in for the base library's paint object: it brackets the painting on a Graphics and
// fills rectangles; the print paint object does the same on a printer's Graphics.
using System.Drawing;

namespace DevExpress.Utils.Paint {
	public class XPaint {
		static XPaint graphics = new XPaint();
		public static XPaint Graphics { get { return graphics; } }
		public virtual void BeginPaint(System.Drawing.Graphics g) { }
		public virtual void EndPaint(System.Drawing.Graphics g) { }
		public virtual void FillRectangle(System.Drawing.Graphics g, Brush brush, Rectangle r) {
			if(r.Width > 0 && r.Height > 0) g.FillRectangle(brush, r);
		}
	}

	/// <summary>
	/// Between BeginPaint and EndPaint a printer's Graphics takes coordinates in screen pixels
	/// (1/96 inch), so that what is laid out for the screen prints at its size.
	/// </summary>
	public class XPrintPaint : XPaint {
		GraphicsUnit pageUnit;
		float pageScale;
		public override void BeginPaint(System.Drawing.Graphics g) {
			base.BeginPaint(g);
			pageUnit = g.PageUnit;
			pageScale = g.PageScale;
			g.PageUnit = GraphicsUnit.Pixel;
			g.PageScale = g.DpiX / DevExpress.XtraPrinting.GraphicsDpi.Pixel;
		}
		public override void EndPaint(System.Drawing.Graphics g) {
			g.PageUnit = pageUnit;
			g.PageScale = pageScale;
			base.EndPaint(g);
		}
	}
}
