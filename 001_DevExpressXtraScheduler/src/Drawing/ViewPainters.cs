using System;
using System.Drawing;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraScheduler.Drawing {
	#region Painters
	public abstract class SchedulerPaintStyle {
		public abstract ViewPainterBase CreateWeeksPainter(WeekView view);
		public abstract ViewPainterBase CreateMonthPainter(MonthView view);
	}
	public abstract class ViewPainterBase {
	}
	public class WeekViewPainter : ViewPainterBase {
	}
	#endregion
	#region TimeRulerPainter
	public class TimeRulerPainter {
		public virtual int RightBorderWidth { get { throw new NotImplementedException(); } }
		protected virtual void DrawBackground(TimeRulerViewInfo info) { throw new NotImplementedException(); }
		protected virtual void DrawHeader(TimeRulerViewInfo info) { throw new NotImplementedException(); }
		protected virtual void DrawRightBorder(TimeRulerViewInfo info) { throw new NotImplementedException(); }
	}
	#endregion
	#region TimeRulerViewInfo
	public abstract class TimeRulerViewInfo {
		protected TimeRulerViewInfo(TimeRuler ruler, DayViewInfo viewInfo, TimeRulerPainter painter, bool fullTimeSeparatorLinesWidth, bool rightmost) {
		}
		public Rectangle Bounds { get { throw new NotImplementedException(); } }
		public Rectangle HeaderBounds { get { throw new NotImplementedException(); } }
		public GraphicsCache Cache { get { throw new NotImplementedException(); } }
	}
	public class TimeRulerHourViewInfo : TimeRulerViewInfo {
		public TimeRulerHourViewInfo(TimeRuler ruler, DayViewInfo viewInfo, TimeRulerPainter painter, bool fullTimeSeparatorLinesWidth, bool rightmost)
			: base(ruler, viewInfo, painter, fullTimeSeparatorLinesWidth, rightmost) {
		}
	}
	public class TimeRulerMinutesViewInfo : TimeRulerViewInfo {
		public TimeRulerMinutesViewInfo(TimeRuler ruler, DayViewInfo viewInfo, TimeRulerPainter painter, bool fullTimeSeparatorLinesWidth, bool rightmost)
			: base(ruler, viewInfo, painter, fullTimeSeparatorLinesWidth, rightmost) {
		}
	}
	#endregion
}
