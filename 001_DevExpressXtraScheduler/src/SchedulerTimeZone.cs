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
