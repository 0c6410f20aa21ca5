using System;

namespace DevExpress.XtraScheduler.Native {
	#region OccurrenceCalculator
	/// <summary>
	/// Gives the start time of each occurrence of a series by its index, 0 for the first. A series
	/// also ends where its start times stop growing, as with a weekly rule on no week day.
	/// </summary>
	public abstract class OccurrenceCalculator {
		protected RecurrenceInfo recurrenceInfo;
		protected DateTime startTimeBase;
		protected int indexOffset;
		protected OccurrenceCalculator(RecurrenceInfo recurrenceInfo) {
			this.recurrenceInfo = recurrenceInfo;
			this.startTimeBase = recurrenceInfo.Start;
		}
		public static OccurrenceCalculator CreateInstance(RecurrenceInfo recurrenceInfo) {
			switch(recurrenceInfo.Type) {
				case RecurrenceType.Minutely: return new EveryNMinutesCalculator(recurrenceInfo);
				case RecurrenceType.Hourly: return new EveryNHoursCalculator(recurrenceInfo);
				case RecurrenceType.Weekly: return new WeeklyCalculator(recurrenceInfo);
				case RecurrenceType.Monthly: return new MonthlyCalculator(recurrenceInfo);
				case RecurrenceType.Yearly: return new YearlyCalculator(recurrenceInfo);
			}
			if(recurrenceInfo.WeekDays == WeekDays.EveryDay)
				return new EveryNDaysCalculator(recurrenceInfo);
			return new EveryCertainWeekDaysCalculator(recurrenceInfo);
		}
		public abstract DateTime CalcOccurrenceStartTime(int index);
		bool IsInSeries(int index, DateTime start, DateTime previousStart) {
			if(index > 0 && start <= previousStart)
				return false;
			if(recurrenceInfo.Range == RecurrenceRange.OccurrenceCount)
				return index < recurrenceInfo.OccurrenceCount;
			if(recurrenceInfo.Range == RecurrenceRange.EndByDate)
				return start.Date <= recurrenceInfo.End.Date;
			return true;
		}
		/// <summary>
		/// The start of the first occurrence after the given time that the pattern has no exception
		/// for, or DateTime.MaxValue when the series has ended by then.
		/// </summary>
		public DateTime FindNextOccurrenceTimeAfter(DateTime time, Appointment pattern) {
			DateTime previousStart = DateTime.MinValue;
			for(int index = 0; ; index++) {
				DateTime start = CalcOccurrenceStartTime(index);
				if(!IsInSeries(index, start, previousStart))
					return DateTime.MaxValue;
				if(start > time && pattern.FindException(index) == null)
					return start;
				previousStart = start;
			}
		}
		/// <summary>
		/// The occurrences of the pattern that fall within the interval, and its changed occurrences
		/// that do; deleted occurrences are left out.
		/// </summary>
		public AppointmentBaseCollection CalcOccurrences(TimeInterval interval, Appointment pattern) {
			AppointmentBaseCollection result = new AppointmentBaseCollection();
			DateTime previousStart = DateTime.MinValue;
			for(int index = 0; ; index++) {
				DateTime start = CalcOccurrenceStartTime(index);
				if(!IsInSeries(index, start, previousStart) || start >= interval.End)
					break;
				if(pattern.FindException(index) == null && Intersects(new TimeInterval(start, pattern.Duration), interval))
					result.Add(Appointment.CreateOccurrence(pattern, start, index, AppointmentType.Occurrence));
				previousStart = start;
			}
			AppointmentBaseCollection exceptions = pattern.GetExceptions();
			for(int i = 0; i < exceptions.Count; i++)
				if(exceptions[i].Type == AppointmentType.ChangedOccurrence && Intersects(exceptions[i].Interval, interval))
					result.Add(exceptions[i]);
			return result;
		}
		internal static bool Intersects(TimeInterval occurrence, TimeInterval interval) {
			return occurrence.IntersectsWithExcludingBounds(interval) || occurrence.Start == interval.Start;
		}
	}
	#endregion
	#region MonthlyCalculator
	/// <summary>
	/// Every Periodicity months on DayNumber. The series counts from the month of Start; when that
	/// month's day comes before Start, the first occurrence is in the next step's month.
	/// </summary>
	public class MonthlyCalculator : EveryDayNumberCalculatorBase {
		public MonthlyCalculator(RecurrenceInfo recurrenceInfo)
			: base(recurrenceInfo) {
			DateTime start = recurrenceInfo.Start;
			startTimeBase = new DateTime(start.Year, start.Month, 1) + start.TimeOfDay;
			if(CalcOccurrenceStartTime(0) < start)
				indexOffset = 1;
		}
		protected override DateTime OffsetDate(DateTime date) {
			return date.AddMonths(recurrenceInfo.Periodicity);
		}
	}
	#endregion
	#region YearlyCalculator
	/// <summary>
	/// Every Periodicity years on DayNumber of the month of Start.
	/// </summary>
	public class YearlyCalculator : MonthlyCalculator {
		public YearlyCalculator(RecurrenceInfo recurrenceInfo)
			: base(recurrenceInfo) {
		}
		protected override DateTime OffsetDate(DateTime date) {
			return date.AddYears(recurrenceInfo.Periodicity);
		}
	}
	#endregion
}
