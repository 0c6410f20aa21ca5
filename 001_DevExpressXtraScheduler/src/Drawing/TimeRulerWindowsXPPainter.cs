/*
 * Fills both the whole ruler and its header with the same horizontal gradient, from the
 * ControlLightLight system color to Control, and leaves the right border undrawn.
 */
namespace DevExpress.XtraScheduler.Drawing {
	using System.Drawing;

	#region TimeRulerWindowsXPPainter
	public class TimeRulerWindowsXPPainter : TimeRulerPainter {
		protected override void DrawBackground(TimeRulerViewInfo info) {
			DrawRulerRect(info, info.Bounds);
		}
		protected override void DrawHeader(TimeRulerViewInfo info) {
			DrawRulerRect(info, info.HeaderBounds);
		}
		protected override void DrawRightBorder(TimeRulerViewInfo info) {
		}
		/// <summary>
		/// The brush is built for the same rectangle it fills, so the gradient runs from that
		/// rectangle's left edge to its right edge.
		/// </summary>
		void DrawRulerRect(TimeRulerViewInfo info, Rectangle bounds) {
			Brush brush = info.Cache.GetGradientBrush(bounds, System.Drawing.SystemColors.ControlLightLight, System.Drawing.SystemColors.Control, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
			info.Cache.FillRectangle(brush, bounds);
		}
	}
	#endregion
}
