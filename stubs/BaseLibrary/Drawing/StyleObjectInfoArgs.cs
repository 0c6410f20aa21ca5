// Stand-in for the base library's drawing arguments: the info that a painter is handed for one
// styled element, and the graphics info that element captions are measured with.
using System.Drawing;

namespace DevExpress.Utils.Drawing {
	public class StyleObjectInfoArgs {
		Rectangle bounds;
		public Rectangle Bounds { get { return bounds; } set { bounds = value; } }
	}
	public class GraphicsInfo {
		Graphics graphics;
		Bitmap bitmap;
		int lockCount;
		public Graphics Graphics { get { return graphics; } }
		/// <summary>Takes the given Graphics, or one of its own when it is null; calls nest.</summary>
		public void AddGraphics(Graphics g) {
			if(lockCount++ > 0) return;
			if(g == null) {
				bitmap = new Bitmap(1, 1);
				g = Graphics.FromImage(bitmap);
			}
			graphics = g;
		}
		public void ReleaseGraphics() {
			if(--lockCount > 0) return;
			if(bitmap != null) {
				graphics.Dispose();
				bitmap.Dispose();
				bitmap = null;
			}
			graphics = null;
		}
	}
}
