using System;

namespace DevExpress.XtraScheduler {
	#region SchedulerTimeZone
	/// <summary>
	/// A time zone that a time ruler shows; zones with the same id are equal.
	/// </summary>
	public class SchedulerTimeZone : ICloneable {
		TimeZoneInfo timeZone;
		public SchedulerTimeZone(TimeZoneInfo timeZone) {
			this.timeZone = timeZone;
		}
		public object Clone() {
			return new SchedulerTimeZone(timeZone);
		}
		/// <summary>
		/// The zone's offset from UTC at the time, or its standard offset when daylight saving time
		/// is not counted.
		/// </summary>
		internal TimeSpan GetUtcOffset(DateTime time, bool adjustForDaylightSavingTime) {
			return adjustForDaylightSavingTime ? timeZone.GetUtcOffset(time) : timeZone.BaseUtcOffset;
		}
		public override bool Equals(object obj) {
			SchedulerTimeZone zone = obj as SchedulerTimeZone;
			return zone != null && zone.timeZone.Id == timeZone.Id;
		}
		public override int GetHashCode() {
			return timeZone.Id.GetHashCode();
		}
	}
	public class VTimeZone : SchedulerTimeZone {
		public VTimeZone(TimeZoneInfo timeZone) : base(timeZone) {
		}
	}
	#endregion
	#region SchedulerTimeZoneHelper
	public class SchedulerTimeZoneHelper {
		public static SchedulerTimeZone CurrentTimeZone { get { return new SchedulerTimeZone(TimeZoneInfo.Local); } }
	}
	#endregion
}
