/*
 * Builds one week row of the month view for a resource, supplying month-specific day cells and, as
 * each cell is set up, flagging the first visible day and asking the owning month view info
 * whether the cell's content is hidden.
 */
namespace DevExpress.XtraScheduler.Drawing {
	using System;
	using DevExpress.Utils.Drawing;
	using DevExpress.XtraScheduler.Drawing.Internal;
	#region HorizontalMonthWeekViewInfo
	public class HorizontalMonthWeekViewInfo : HorizontalWeekViewInfo {
		public HorizontalMonthWeekViewInfo(MonthViewInfo viewInfo, Resource resource, DateTime start) : base(viewInfo, resource, start) {
		}
		#region Properties
		public new MonthViewInfo ViewInfo { get { return (MonthViewInfo)base.ViewInfo; } }
		#endregion
		protected override WeekViewCell CreateWeekViewCell() {
			return new MonthViewCell(this);
		}
		protected override void InitWeekDayInfo(WeekViewCell info, int index) {
			base.InitWeekDayInfo(info, index);
			MonthViewCell cell = (MonthViewCell)info;
			SimpleWeekViewInfoCollection weeks = this.ViewInfo.GetResourceWeeks(Resource);
			// Only the first week in this resource's week list, at day index 0, gets the
			// first-visible-day flag.
			bool firstVisibleWeek = weeks.IndexOf(this) == 0;
			if(firstVisibleWeek && index == 0)
				cell.FirstVisibleDay = true;
			cell.HideContent = this.ViewInfo.ShouldHideContent(cell);
		}
	}
	#endregion
}
