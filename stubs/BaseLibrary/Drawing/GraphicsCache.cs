// Stand-in for the base library's graphics cache: it wraps a Graphics and keeps the brushes
// and pens it hands out, so that a painter can ask for them by colour and they are disposed once.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevExpress.Utils.Drawing {
	public class GraphicsCache : IDisposable {
		Graphics graphics;
		Hashtable solidBrushes = new Hashtable(), pens = new Hashtable();
		ArrayList others = new ArrayList();
		DevExpress.Utils.Paint.XPaint paint;
		public GraphicsCache(Graphics graphics) { this.graphics = graphics; }
		public GraphicsCache(System.Windows.Forms.PaintEventArgs e) : this(e.Graphics) { }
		public Graphics Graphics { get { return graphics; } }
		public DevExpress.Utils.Paint.XPaint Paint { get { return paint; } set { paint = value; } }
		public Brush GetSolidBrush(Color color) {
			Brush brush = (Brush)solidBrushes[color];
			if(brush == null) solidBrushes[color] = brush = new SolidBrush(color);
			return brush;
		}
		public Pen GetPen(Color color) {
			Pen pen = (Pen)pens[color];
			if(pen == null) pens[color] = pen = new Pen(color);
			return pen;
		}
		public Brush GetGradientBrush(Rectangle bounds, Color color1, Color color2, LinearGradientMode mode) {
			if(bounds.Width <= 0 || bounds.Height <= 0) return GetSolidBrush(color1);
			Brush brush = new LinearGradientBrush(bounds, color1, color2, mode);
			others.Add(brush);
			return brush;
		}
		public void FillRectangle(Brush brush, Rectangle bounds) { graphics.FillRectangle(brush, bounds); }
		public void FillRectangle(Color color, Rectangle bounds) { graphics.FillRectangle(GetSolidBrush(color), bounds); }
		public void DrawRectangle(Pen pen, Rectangle bounds) { graphics.DrawRectangle(pen, bounds); }
		public virtual void Dispose() {
			foreach(IDisposable d in solidBrushes.Values) d.Dispose();
			foreach(IDisposable d in pens.Values) d.Dispose();
			foreach(IDisposable d in others) d.Dispose();
			solidBrushes.Clear();
			pens.Clear();
			others.Clear();
		}
	}
}
