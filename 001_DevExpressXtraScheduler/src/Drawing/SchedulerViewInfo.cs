using System;
using System.Drawing;
using DevExpress.Utils.Drawing;
using DevExpress.XtraScheduler.Drawing.Internal;

namespace DevExpress.XtraScheduler.Drawing {
	#region ViewInfos
	public abstract class SchedulerViewInfoBase {
	}
	public class WeekViewInfo : SchedulerViewInfoBase {
		public WeekViewInfo(WeekView view) {
		}
		public void RefreshAppointments() { throw new NotImplementedException(); }
	}
	public class MonthViewInfo : WeekViewInfo {
		public MonthViewInfo(MonthView view) : base(view) {
		}
		public SimpleWeekViewInfoCollection GetResourceWeeks(Resource resource) { throw new NotImplementedException(); }
		public bool ShouldHideContent(MonthViewCell cell) { throw new NotImplementedException(); }
	}
	public class DayViewInfo : SchedulerViewInfoBase {
		public TimeSpan TimeScale { get { throw new NotImplementedException(); } }
	}
	#endregion
	#region HorizontalWeekViewInfo
	/// <summary>
	/// One week of one resource, laid out as a row of day cells.
	/// </summary>
	public class HorizontalWeekViewInfo {
		WeekViewInfo viewInfo;
		Resource resource;
		public HorizontalWeekViewInfo(WeekViewInfo viewInfo, Resource resource, DateTime start) {
			this.viewInfo = viewInfo;
			this.resource = resource;
		}
		public WeekViewInfo ViewInfo { get { return viewInfo; } }
		public Resource Resource { get { return resource; } }
		protected virtual WeekViewCell CreateWeekViewCell() {
			return new HorizontalWeekViewCell(this);
		}
		protected virtual void InitWeekDayInfo(WeekViewCell info, int index) { throw new NotImplementedException(); }
	}
	#endregion
	#region Cells
	public class SchedulerHeader {
		string caption;
		string toolTipText;
		public string Caption { get { return caption; } set { caption = value; } }
		public string ToolTipText { get { return toolTipText; } set { toolTipText = value; } }
	}
	public abstract class WeekViewCell {
		public virtual Color BackgroundColor { get { throw new NotImplementedException(); } }
		public virtual Color BorderColor { get { throw new NotImplementedException(); } }
		public Color[] Colors { get { throw new NotImplementedException(); } }
		public TimeInterval Interval { get { throw new NotImplementedException(); } }
		public SchedulerHeader Header { get { throw new NotImplementedException(); } }
		protected virtual void UpdateHeaderCaption(GraphicsInfo ginfo) { throw new NotImplementedException(); }
	}
	public class HorizontalWeekViewCell : WeekViewCell {
		bool firstVisibleDay;
		bool hideContent;
		public HorizontalWeekViewCell(HorizontalWeekViewInfo week) {
		}
		public bool FirstVisibleDay { get { return firstVisibleDay; } set { firstVisibleDay = value; } }
		public bool HideContent { get { return hideContent; } set { hideContent = value; } }
	}
	#endregion
}
