/*
 * Maps a zero-based occurrence index to a start time for several recurrence patterns. Minute, hour
 * and day patterns scale Periodicity by the index. Weekly patterns precompute the chosen weekdays
 * as offsets within one week, then split the index into whole periods plus a position. The
 * day-number base steps with OffsetDate and clamps to the month length.
 */
using System;

namespace DevExpress.XtraScheduler.Native {
	public class EveryNMinutesCalculator : OccurrenceCalculator {
		public EveryNMinutesCalculator(RecurrenceInfo recurrenceInfo) : base(recurrenceInfo) { }
		public override DateTime CalcOccurrenceStartTime(int index) {
			return recurrenceInfo.Start.AddMinutes(recurrenceInfo.Periodicity * index);
		}
	}
	public class EveryNHoursCalculator : OccurrenceCalculator {
		public EveryNHoursCalculator(RecurrenceInfo recurrenceInfo) : base(recurrenceInfo) { }
		public override DateTime CalcOccurrenceStartTime(int index) {
			return recurrenceInfo.Start.AddHours(recurrenceInfo.Periodicity * index);
		}
	}
	public class EveryNDaysCalculator : OccurrenceCalculator {
		public EveryNDaysCalculator(RecurrenceInfo recurrenceInfo)
			: base(recurrenceInfo) {
		}
		public override DateTime CalcOccurrenceStartTime(int index) {
			return recurrenceInfo.Start.AddDays(recurrenceInfo.Periodicity * index);
		}
	}
	public class WeeklyCalculator : OccurrenceCalculator {
		TimeSpan[] offsets;
		int offsetCount;
		protected int fWeeksInterval;
		public WeeklyCalculator(RecurrenceInfo recurrenceInfo)
			: base(recurrenceInfo) {
			// Order matters here: Initialize sets the interval first, and startTimeBase must be
			// set before CalcOffsets reads it. Initialize is virtual, so an override runs before
			// any derived constructor body.
			Initialize();
			startTimeBase = CalcStartTimeBase();
			offsets = CalcOffsets();
			offsetCount = offsets.Length;
		}
		protected virtual void Initialize() {
			this.fWeeksInterval = recurrenceInfo.Periodicity;
		}
		DateTime CalcStartTimeBase() {
			return DateTimeHelper.GetStartOfWeek(recurrenceInfo.Start) + recurrenceInfo.Start.TimeOfDay;
		}
		TimeSpan[] CalcOffsets() {
			System.Collections.ArrayList offsets = new System.Collections.ArrayList();
			TimeSpan offset = TimeSpan.Zero;
			for (int i = 0; i < 7; i++) {
				DateTime day = startTimeBase + offset;
				DayOfWeek weekDay = day.DayOfWeek;
				if ((recurrenceInfo.WeekDays & DateTimeHelper.ToWeekDays(weekDay)) != 0) {
					offsets.Add(offset);
					// Chosen days that fall before Start in its first week are skipped through
					// indexOffset. For example, with weeks starting on Sunday, Start on a
					// Wednesday and Mon, Wed, Fri chosen, the offsets are 1, 3 and 5 days, and
					// indexOffset becomes 1.
					if (day < this.recurrenceInfo.Start)
						indexOffset = offsets.Count;
				}
				offset += DateTimeHelper.DaySpan;
			}
			return (TimeSpan[])offsets.ToArray(typeof(TimeSpan));
		}
		public override DateTime CalcOccurrenceStartTime(int index) {
			if (offsetCount == 0)
				return recurrenceInfo.Start;
			index += indexOffset;
			// Continuing that example, index 2 becomes 3, so weeksGone is 1 and ind is 0: the
			// Monday of the next period, 7 × fWeeksInterval days later.
			int weeksGone = index / offsetCount;
			int ind = index % offsetCount;
			return (startTimeBase + TimeSpan.FromDays(7 * fWeeksInterval * weeksGone)) + offsets[ind];
		}
	}
	public class EveryCertainWeekDaysCalculator : WeeklyCalculator {
		public EveryCertainWeekDaysCalculator(RecurrenceInfo recurrenceInfo)
			: base(recurrenceInfo) {
		}
		protected override void Initialize() {
			// Periodicity is ignored, so the chosen weekdays repeat every week.
			this.fWeeksInterval = 1;
		}
	}
	public abstract class EveryDayNumberCalculatorBase : OccurrenceCalculator {
		public EveryDayNumberCalculatorBase(RecurrenceInfo recurrenceInfo)
			: base(recurrenceInfo) {
		}
		public override DateTime CalcOccurrenceStartTime(int index) {
			index += indexOffset;
			DateTime date = startTimeBase;
			for (int i = 0; i < index; i++)
				date = OffsetDate(date);
			int dim = DateTime.DaysInMonth(date.Year, date.Month);
			// DayNumber 31 in a 28-day month is clamped to 28.
			int dayNumber = dim < recurrenceInfo.DayNumber ? dim : recurrenceInfo.DayNumber;
			date = date.AddDays(dayNumber - 1);
			return date;
		}
		protected abstract DateTime OffsetDate(DateTime date);
	}
}
