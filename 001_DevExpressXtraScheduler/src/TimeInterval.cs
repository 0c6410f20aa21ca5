using System;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.XtraScheduler {
	#region TimeInterval
	/// <summary>
	/// A span of time kept as start and duration. An all-day interval covers whole days: setting
	/// AllDay moves Start to midnight and stretches the end to the next midnight, one day at least.
	/// </summary>
	public class TimeInterval {
		public static readonly DateTime DefaultStart = DateTime.MinValue;
		public static readonly TimeSpan DefaultDuration = TimeSpan.Zero;
		DateTime start;
		TimeSpan duration;
		bool allDay;
		public TimeInterval() : this(DefaultStart, DefaultDuration) {
		}
		public TimeInterval(DateTime start, DateTime end) : this(start, end - start) {
		}
		public TimeInterval(DateTime start, TimeSpan duration) {
			this.start = start;
			this.duration = duration;
		}
		public DateTime Start {
			get { return start; }
			set {
				start = value;
				UpdateAllDay();
			}
		}
		/// <summary>
		/// Setting End keeps Start and changes the duration; setting Start keeps the duration.
		/// </summary>
		public DateTime End {
			get { return start + duration; }
			set {
				duration = value - start;
				UpdateAllDay();
			}
		}
		public TimeSpan Duration {
			get { return duration; }
			set {
				duration = value;
				UpdateAllDay();
			}
		}
		public bool AllDay {
			get { return allDay; }
			set {
				allDay = value;
				UpdateAllDay();
			}
		}
		/// <summary>
		/// An interval that ends at midnight still counts as the day it started on.
		/// </summary>
		public bool SameDay { get { return start.Date == (duration.Ticks > 0 ? End.AddTicks(-1) : End).Date; } }
		public bool LongerThanADay { get { return duration >= DateTimeHelper.DaySpan; } }
		void UpdateAllDay() {
			if(!allDay)
				return;
			DateTime end = End;
			start = start.Date;
			DateTime endDate = end.Date < end ? end.Date.AddDays(1) : end.Date;
			duration = endDate > start ? endDate - start : DateTimeHelper.DaySpan;
		}
		public bool Contains(TimeInterval interval) {
			return interval.Start >= Start && interval.End <= End;
		}
		/// <summary>
		/// Intervals that only touch, one ending where the other starts, intersect.
		/// </summary>
		public bool IntersectsWith(TimeInterval interval) {
			return interval.Start <= End && interval.End >= Start;
		}
		public bool IntersectsWithExcludingBounds(TimeInterval interval) {
			return interval.Start < End && interval.End > Start;
		}
		public static TimeInterval Union(TimeInterval first, TimeInterval second) {
			DateTime start = first.Start < second.Start ? first.Start : second.Start;
			DateTime end = first.End > second.End ? first.End : second.End;
			return new TimeInterval(start, end);
		}
		/// <summary>
		/// The parts of this interval outside the given one: none, one or two intervals.
		/// </summary>
		public TimeIntervalCollection Subtract(TimeInterval interval) {
			TimeIntervalCollection result = new TimeIntervalCollection();
			if(!IntersectsWithExcludingBounds(interval)) {
				result.Add(new TimeInterval(Start, End));
				return result;
			}
			if(Start < interval.Start)
				result.Add(new TimeInterval(Start, interval.Start));
			if(interval.End < End)
				result.Add(new TimeInterval(interval.End, End));
			return result;
		}
		/// <summary>
		/// Cuts the interval into the parts that fall within the given time of each day it covers.
		/// </summary>
		public TimeIntervalCollection SplitByTime(TimeOfDayInterval time) {
			TimeIntervalCollection result = new TimeIntervalCollection();
			for(DateTime day = Start.Date; day < End; day = day.AddDays(1)) {
				DateTime partStart = day + time.Start > Start ? day + time.Start : Start;
				DateTime partEnd = day + time.End < End ? day + time.End : End;
				if(partStart < partEnd)
					result.Add(new TimeInterval(partStart, partEnd));
			}
			return result;
		}
		public override bool Equals(object obj) {
			TimeInterval interval = obj as TimeInterval;
			return interval != null && interval.start == start && interval.duration == duration && interval.allDay == allDay;
		}
		public override int GetHashCode() {
			return start.GetHashCode() ^ duration.GetHashCode();
		}
	}
	#endregion
	#region TimeOfDayInterval
	/// <summary>
	/// A time span within a day, as offsets from midnight.
	/// </summary>
	public class TimeOfDayInterval {
		TimeSpan start;
		TimeSpan end;
		public TimeOfDayInterval(TimeSpan start, TimeSpan end) {
			this.start = start;
			this.end = end;
		}
		public TimeSpan Start { get { return start; } }
		public TimeSpan End { get { return end; } }
	}
	#endregion
}
