/*
 * Adds a time ruler painter whose only change is a right border width of 1.
 */
namespace DevExpress.XtraScheduler.Drawing {
	#region TimeRulerUltraFlatPainter
	public class TimeRulerUltraFlatPainter : TimeRulerPainter {
		public override int RightBorderWidth { get { return 1; } }
	}
	#endregion
}
