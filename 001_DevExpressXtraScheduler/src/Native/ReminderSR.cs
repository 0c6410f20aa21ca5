/*
 * XML element and attribute names used to save and load reminders.
 */
namespace DevExpress.XtraScheduler.Native { 
	public sealed class ReminderSR {
		#region XmlNames
		public const string XmlElementName = "Reminder";
		public const string AlertTime = "AlertTime";
		public const string TimeBeforeStart = "TimeBeforeStart";
		#endregion
	}
}
