using DevExpress.Utils.Controls;

namespace DevExpress.XtraScheduler {
	public enum UsedAppointmentType { None, All }
	public enum AppointmentConflictsMode { Allowed }
	public enum ToolTipVisibility { Standard }
	public enum FirstDayOfWeek { System }
	#region SchedulerNotificationOptions
	/// <summary>
	/// Options that tell their listeners through Changed which option changed, with its old and
	/// new values.
	/// </summary>
	public class SchedulerNotificationOptions : BaseOptions {
		public event BaseOptionChangedEventHandler Changed {
			add { ChangedCore += value; }
			remove { ChangedCore -= value; }
		}
	}
	#endregion
}
