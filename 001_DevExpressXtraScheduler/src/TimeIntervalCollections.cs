/*
 * Holds time intervals for a scheduler in lists kept sorted by start time. Add, AddRange and Shift
 * wrap their work in OnInsert and OnInsertComplete, and the completion step re-sorts the inner
 * list, so Start and End can read the first and last items. The *Core helpers change the list with
 * no notification and no sort. The day, week and month collections turn each added interval into
 * whole calendar slots and skip slots already stored. TimeIntervalCollectionEx merges overlapping
 * intervals on add and cuts them apart on remove.
 */
using System;
using System.ComponentModel;
using System.Collections;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using DevExpress.Utils.Controls;
using DevExpress.XtraScheduler.Commands;
using DevExpress.XtraScheduler.Native;
using TimeZone = DevExpress.XtraScheduler.VTimeZone;
namespace DevExpress.XtraScheduler {
	#region TimeIntervalComparer
	public class TimeIntervalComparer : IComparer {
		#region IComparer interface Implementation
		public int Compare(object x, object y) {
			TimeInterval ix = (TimeInterval)x;
			TimeInterval iy = (TimeInterval)y;
			// Only Start is compared. Items with equal starts compare as equal, and the unstable
			// ArrayList sort may leave them in any order.
			return Comparer.Default.Compare(ix.Start, iy.Start);
		}
		#endregion
	} 
	#endregion
	#region TimeIntervalCollection
	public class TimeIntervalCollection : NotificationCollection {
		/// <summary>
		/// One shared instance serves every collection and subclass. It holds no state.
		/// </summary>
		protected static TimeIntervalComparer comparer = new TimeIntervalComparer();
		#region Indexer
        [Description("Provides indexed access to individual items in the collection.")]
		new public TimeInterval this[int index] { 
			get { return (TimeInterval)InnerList[index]; }
		} 
		#endregion
		#region Start
		[Description("Gets the earliest start date time from all the time intervals in the .")]
		public DateTime Start {
			get {
				if (this.Count <= 0)
					return DateTime.MinValue;
				// This depends on the list being sorted by start. An empty collection gives
				// DateTime.MinValue, not an error.
				return this[0].Start;
			}
		}
		#endregion
		#region End
		[Description("Gets the end date time of the time interval which finishes last in the .")]
		public DateTime End {
			get {
				if (this.Count <= 0)
					return DateTime.MinValue;
				// Returns the End of the last item in start order. An empty collection gives
				// DateTime.MinValue.
				return this[Count - 1].End;
			}
		}
		#endregion
		#region SetContent
		/// <summary>
		/// BeginUpdate and EndUpdate group the Clear and the AddRange into one batch of change
		/// notifications.
		/// </summary>
		public void SetContent(TimeIntervalCollection coll) {
			BeginUpdate();
			Clear();
			AddRange(coll);
			EndUpdate();
		}
		public void SetContent(TimeInterval interval) {
			BeginUpdate();
			Clear();
			Add(interval);
			EndUpdate();
		}
		#endregion
		#region AddRange
		public void AddRange(TimeIntervalCollection coll) {
			// The -1 index with a null item marks a bulk change. OnInsertComplete then sorts once
			// after all items are added.
			OnInsert(-1, null);
			AddRangeCore(coll);
			OnInsertComplete(-1, null);
		}
		#endregion
		#region Add
		public void Add(TimeInterval obj) {
			// Count - 1 is read before and after AddCore. A subclass AddCore may store zero, one
			// or several items, so the index is only a hint.
			OnInsert(Count - 1, obj);
			AddCore(obj);
			OnInsertComplete(Count - 1, obj);
		}
		#endregion
		/// <summary>
		/// Calls the virtual AddCore, so a subclass still splits or merges each item. There is no
		/// notification and no sort; callers sort afterwards.
		/// </summary>
		protected void AddRangeCore(TimeIntervalCollection coll) {
			for (int i = coll.Count, j=0; j<i; j++)
				AddCore(coll[j]);
		}
		protected virtual void AddCore(TimeInterval obj) {
			this.InnerList.Add(obj);
		}
		/// <summary>
		/// Changes InnerList directly and raises no notification. ArrayList.Remove removes only the
		/// first equal item.
		/// </summary>
		public virtual void Remove(TimeInterval obj) {
			if (InnerList.Contains(obj))
				InnerList.Remove(obj);
		}
		/// <summary>
		/// The sort runs before the base notification, so handlers already see the items in start
		/// order.
		/// </summary>
		protected override void OnInsertComplete(int index, object val) {
			InnerList.Sort(comparer);
			base.OnInsertComplete(index, val);
		}
		/// <summary>
		/// Each interval's own SplitByTime pieces go into a new plain collection. That collection
		/// is sorted once and raises no events.
		/// </summary>
		internal TimeIntervalCollection SplitByTime(TimeOfDayInterval validTime) {
			TimeIntervalCollection result = new TimeIntervalCollection();
			for (int i = Count, j = 0; j < i; j++)
				result.AddRangeCore(this[j].SplitByTime(validTime));
			result.InnerList.Sort(comparer);
			return result;
		}
		/// <summary>
		/// Does nothing here. The fixed-duration subclasses override it.
		/// </summary>
		public virtual void Shift(TimeSpan offset) {
		}
		protected internal virtual void Shift(TimeSpan offset, bool saveSelection) {
		}
	}
	#endregion
	#region FixedDurationIntervalCollection (abstract class)
	/// <summary>
	/// Stores aligned slots of one fixed length. Subclasses only say how an interval's start rounds
	/// down and its end rounds up to slot boundaries.
	/// </summary>
	public abstract class FixedDurationIntervalCollection : TimeIntervalCollection {
		TimeSpan duration;
		public FixedDurationIntervalCollection(TimeSpan duration) {
			this.duration = duration;
		}
		protected abstract DateTime RoundToStart(TimeInterval interval);
		protected abstract DateTime RoundToEnd(TimeInterval interval);
		/// <summary>
		/// The do-while always emits at least one slot, even when the rounded end is not after the
		/// rounded start. For example, a day collection given Mon 10:00 to Tue 14:00 rounds to Mon
		/// 00:00 and Wed 00:00 and yields the Mon and Tue slots.
		/// </summary>
		protected ArrayList SplitByFixedDurationIntervals(TimeInterval interval) {
			ArrayList result = new ArrayList();
			DateTime start = RoundToStart(interval);
			DateTime end = RoundToEnd(interval);
			do {
				result.Add(new TimeInterval(start, duration));
				start += duration;
			} while (start < end);
			return result;
		}
		#region AddCore
		/// <summary>
		/// ArrayList.Contains uses Equals. Re-adding an overlapping range therefore adds only the
		/// slots not yet stored.
		/// </summary>
		protected override void AddCore(TimeInterval obj) {
			ArrayList intervals = SplitByFixedDurationIntervals(obj);
			for (int i = intervals.Count, j = 0; j < i; j++) {
				TimeInterval interval = (TimeInterval)intervals[j];
				if (!InnerList.Contains(interval))
					InnerList.Add(interval);
			}
		}
		#endregion
		#region Remove
		/// <summary>
		/// Removes only slots that obj fully contains; a slot it only partly covers stays. Removing
		/// items keeps the order, so no re-sort is needed.
		/// </summary>
		public override void Remove(TimeInterval obj) {
			OnCollectionChanging();
			int count = Count;
			for (int i = count - 1; i >= 0; i--) {
				if (obj.Contains(this[i])) {
					InnerList.RemoveAt(i);
				}
			} 
			OnCollectionChanged();
		}
		#endregion
		#region ShiftAndSaveSelectionCore
		/// <summary>
		/// Moves each stored interval in place. The count stays the same.
		/// </summary>
		void ShiftAndSaveSelectionCore(TimeSpan offset) {
			for (int i = 0; i < this.Count; i++) {
				TimeInterval interval = (TimeInterval)this.InnerList[i];
				interval.Start = interval.Start.Add(offset);
			}
		}
		#endregion
		#region ShiftCore
		/// <summary>
		/// Slides the window while keeping Count the same. It splits the gap before Start (negative
		/// offset) or after End (positive offset) into slots, then for each new slot drops one item
		/// from the opposite end. For example, Mon–Wed shifted by +2 days gets Fri then Thu
		/// appended as Mon and Tue are removed. That leaves Wed, Fri, Thu, which is why Shift
		/// re-sorts afterwards.
		/// </summary>
		internal void ShiftCore(TimeSpan offset) {
			if (offset.Ticks == 0L || this.Count == 0)
				return;
			TimeInterval interval;
			if (offset.Ticks < 0L) {
				interval = new TimeInterval(this.Start + offset, this.Start);
			} else {
				interval = new TimeInterval(this.End, this.End + offset);
			}
			ArrayList intervals = SplitByFixedDurationIntervals(interval);
			// If the gap holds more slots than the collection, a positive shift keeps only the
			// latest Count slots and a negative shift keeps only the earliest.
			int n = Math.Min(intervals.Count, this.Count);
			for (int i = 0; i < n; i++) {
				if (offset.Ticks < 0L) {
					interval = (TimeInterval)intervals[i];
					InsertReplaceInterval(interval);
				} else {
					interval = (TimeInterval)intervals[intervals.Count - i - 1];
					AddReplaceInterval(interval);
				}
			}
		}
		#endregion
		#region Shift
		/// <summary>
		/// The OnInsert and OnInsertComplete wrap is what re-sorts the unordered result of
		/// ShiftCore.
		/// </summary>
		public override void Shift(TimeSpan offset) {
			OnInsert(-1, null);
			ShiftCore(offset);
			OnInsertComplete(-1, null);
		}
		protected internal override void Shift(TimeSpan offset, bool saveSelection) {
			OnInsert(-1, null);
			if (saveSelection)
				ShiftAndSaveSelectionCore(offset);
			else
				ShiftCore(offset);
			OnInsertComplete(-1, null);
		}
		#endregion
		#region InsertReplaceInterval
		private void InsertReplaceInterval(TimeInterval interval) {
			InnerList.RemoveAt(Count - 1);
			InnerList.Insert(0, interval);
		}
		#endregion
		#region AddReplaceInterval
		private void AddReplaceInterval(TimeInterval interval) {
			InnerList.RemoveAt(0);
			InnerList.Add(interval);
		}
		#endregion
	} 
	#endregion
	#region DayIntervalCollection
	public class DayIntervalCollection : FixedDurationIntervalCollection {
		public DayIntervalCollection() : base(DateTimeHelper.DaySpan) {
		}
		protected override DateTime RoundToStart(TimeInterval interval) {
			return interval.Start.Date;
		}
		protected override DateTime RoundToEnd(TimeInterval interval) {
			// Adding one tick less than a day before flooring rounds End up to the next midnight,
			// unless End already falls exactly on one.
			return DateTimeHelper.Floor(interval.End.AddTicks(DateTimeHelper.DaySpan.Ticks - 1), DateTimeHelper.DaySpan);
		}
	}
	#endregion
	#region WeekIntervalCollection
	public class WeekIntervalCollection : FixedDurationIntervalCollection {
		public WeekIntervalCollection() : base(DateTimeHelper.WeekSpan) {
		}
		DayOfWeek firstDayOfWeek;
		[Description("Gets or sets the day which will be the first day of the week for the week interval collection.")]
		public DayOfWeek FirstDayOfWeek { 
			get { return firstDayOfWeek; }
			set {
				firstDayOfWeek = value;
			}
		}
		bool compressWeekEnd;
		[Description("Gets or sets a value which specifies whether the weekend days (Saturday and Sunday) should always persist in the collection together.")]
		public bool CompressWeekend { 
			get { return compressWeekEnd; }
			set {
				compressWeekEnd = value;
			}
		}
		protected override DateTime RoundToStart(TimeInterval interval) {
			// Changing FirstDayOfWeek or CompressWeekend does not recompute slots already stored.
			// They affect only intervals added later.
			return DateTimeHelper.GetStartOfWeekUI(interval.Start.Date, FirstDayOfWeek, CompressWeekend);
		}
		protected override DateTime RoundToEnd(TimeInterval interval) {
			DateTime start, end = interval.End;
			start = DateTimeHelper.GetStartOfWeekUI(end.Date, FirstDayOfWeek, CompressWeekend);
			// End is rounded up to the start of the next week unless it falls exactly on a week
			// start, so a partly covered last week is emitted too.
			if (end != start)
				start += DateTimeHelper.WeekSpan;
			return start;
		}
	} 
	#endregion
	#region MonthIntervalCollection
	/// <summary>
	/// Months differ in length, so this class computes slots with AddMonths instead of a fixed
	/// TimeSpan. It does not override Shift, so shifting does nothing here.
	/// </summary>
	public class MonthIntervalCollection : TimeIntervalCollection {
		private DateTime RoundToStart(TimeInterval interval) {
			DateTime start = interval.Start.Date;
			return new DateTime(start.Year, start.Month, 1);
		}
		private DateTime RoundToEnd(TimeInterval interval) {
			DateTime start = interval.End.Date;
			start = new DateTime(start.Year, start.Month, 1);
			// End is rounded up to the next month unless it falls at midnight on the 1st. A range
			// that starts and ends on the same 1st still counts that month. Mar 15–Apr 10 gives Mar
			// and Apr, and Mar 1–Apr 1 gives Mar only.
			if (interval.End != start || (interval.End.Date == start && interval.End.Date == interval.Start.Date))
				start = start.AddMonths(1);
			return start;
		}
		/// <summary>
		/// Each slot runs from the 1st of a month to the 1st of the next. Like the fixed version,
		/// it emits at least one slot.
		/// </summary>
		protected ArrayList SplitByFixedDurationIntervals(TimeInterval interval) {
			ArrayList result = new ArrayList();
			DateTime start = RoundToStart(interval);
			DateTime end = RoundToEnd(interval);
			do {
				result.Add(new TimeInterval(start, start.AddMonths(1)));
				start = start.AddMonths(1);
			} while (start < end);
			return result;
		}
		protected override void AddCore(TimeInterval obj) {
			ArrayList intervals = SplitByFixedDurationIntervals(obj);
			for (int i = intervals.Count, j = 0; j < i; j++) {
				TimeInterval interval = (TimeInterval)intervals[j];
				if (!InnerList.Contains(interval))
					InnerList.Add(interval);
			}
		}
		/// <summary>
		/// Removes only the months that obj wholly contains, and raises changing and changed
		/// notifications around the loop.
		/// </summary>
		public override void Remove(TimeInterval obj) {
			OnCollectionChanging();
			int count = Count;
			for (int i = count - 1; i >= 0; i--) {
				if (obj.Contains(this[i])) {
					InnerList.RemoveAt(i);
				}
			}
			OnCollectionChanged();
		}
		private void InsertReplaceInterval(TimeInterval interval) {
			InnerList.RemoveAt(Count - 1);
			InnerList.Insert(0, interval);
		}
		private void AddReplaceInterval(TimeInterval interval) {
			InnerList.RemoveAt(0);
			InnerList.Add(interval);
		}
	} 
	#endregion
	#region TimeIntervalCollectionEx
	/// <summary>
	/// Keeps a union of intervals. Intersecting intervals are merged when added, and stored
	/// intervals are cut when a range is removed.
	/// </summary>
	public class TimeIntervalCollectionEx : TimeIntervalCollection {
		#region AddCore
		/// <summary>
		/// An interval already covered by a stored one is ignored. Otherwise each stored interval
		/// that intersects the growing obj is merged into it and dropped. For example, with 9–10
		/// and 11–12 stored, adding 9:30–11:30 leaves a single 9–12.
		/// </summary>
		protected override void AddCore(TimeInterval obj) {
			if (Contains(obj))
				return;
			ArrayList toRemove = new ArrayList();
			for (int i = Count, j = 0; j < i; j++) {
				if (obj.IntersectsWith(this[j])) {
					obj = TimeInterval.Union(this[j], obj);
					toRemove.Add(InnerList[j]);
				}
			}
			RemoveCore(toRemove);
			InnerList.Add(obj);
		}
		#endregion
		#region RemoveCore
		void RemoveCore(ArrayList toRemove) {
			for (int i = toRemove.Count, j = 0; j < i; j++)
				InnerList.Remove(toRemove[j]);
		}
		#endregion
		#region AddCore
		void AddCore(ArrayList toAdd) {
			for (int i = toAdd.Count, j = 0; j < i; j++)
				InnerList.Add(toAdd[j]);
		}
		#endregion
		#region Remove
		/// <summary>
		/// Each stored interval that overlaps obj beyond a shared boundary is replaced by the
		/// pieces its Subtract leaves. The OnInsert wrap re-sorts the result.
		/// </summary>
		public override void Remove(TimeInterval obj) {
			OnInsert(-1, null);
			if (InnerList.Contains(obj))
				InnerList.Remove(obj);
			// Changes are collected first and applied after the loop. Removing inside the loop
			// would shift indices under j.
			ArrayList toRemove = new ArrayList();
			ArrayList toAdd = new ArrayList();
			for (int i = Count, j = 0; j < i; j++)
				if (obj.IntersectsWithExcludingBounds(this[j])) {
					toRemove.Add(this[j]);
					toAdd.AddRange(this[j].Subtract(obj));
				}
			RemoveCore(toRemove);
			AddCore(toAdd);
			OnInsertComplete(-1, null);
		}
		#endregion
		#region Contains
		/// <summary>
		/// True for an equal item or for any single stored interval that wholly contains obj.
		/// </summary>
		public bool Contains(TimeInterval obj) {
			if (InnerList.Contains(obj))
				return true;
			for (int i = Count, j = 0; j < i; j++)
				if (this[j].Contains(obj))
					return true;
			return false;
		}
		#endregion
	}
	#endregion
	#region SchedulerBaseException
	/// <summary>
	/// The base type for the scheduler's own exceptions. The two subclasses below add only their
	/// type.
	/// </summary>
	public class SchedulerBaseException : Exception {
		public SchedulerBaseException(string message) : base(message) { }
	}
	#endregion
	#region NullSchedulerException
	public class NullSchedulerException : SchedulerBaseException {
		public NullSchedulerException(string message) : base(message) { }
	}
	#endregion
	#region NoMappingForObjectException
	public class NoMappingForObjectException : SchedulerBaseException {
		public NoMappingForObjectException(string message) : base(message) { }
	}
	#endregion
}
