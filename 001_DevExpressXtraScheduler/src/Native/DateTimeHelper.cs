using System;

namespace DevExpress.XtraScheduler.Native {
	#region DateTimeHelper
	public class DateTimeHelper {
		public static readonly TimeSpan FifteenMinutesSpan = TimeSpan.FromMinutes(15);
		public static readonly TimeSpan HourSpan = TimeSpan.FromHours(1);
		public static readonly TimeSpan DaySpan = TimeSpan.FromDays(1);
		public static readonly TimeSpan WeekSpan = TimeSpan.FromDays(7);
		public static DateTime Floor(DateTime date, TimeSpan span) {
			return new DateTime(date.Ticks - date.Ticks % span.Ticks);
		}
		/// <summary>
		/// Weeks of the recurrence rules start on Sunday.
		/// </summary>
		public static DateTime GetStartOfWeek(DateTime date) {
			return GetStartOfWeekUI(date, DayOfWeek.Sunday, false);
		}
		/// <summary>
		/// A compressed weekend shows Saturday and Sunday in one cell, so a week shown that way
		/// cannot start on Sunday and starts on Monday instead.
		/// </summary>
		public static DateTime GetStartOfWeekUI(DateTime date, DayOfWeek firstDayOfWeek, bool compressWeekend) {
			if(compressWeekend && firstDayOfWeek == DayOfWeek.Sunday)
				firstDayOfWeek = DayOfWeek.Monday;
			int days = ((int)date.DayOfWeek - (int)firstDayOfWeek + 7) % 7;
			return date.Date.AddDays(-days);
		}
		public static WeekDays ToWeekDays(DayOfWeek dayOfWeek) {
			return (WeekDays)(1 << (int)dayOfWeek);
		}
	}
	#endregion
}
