/*
 * Adds a time ruler painter that overrides nothing and keeps all TimeRulerPainter behavior.
 */
namespace DevExpress.XtraScheduler.Drawing {
	#region TimeRulerOffice2003Painter
	public class TimeRulerOffice2003Painter : TimeRulerPainter {
	}
	#endregion
}
