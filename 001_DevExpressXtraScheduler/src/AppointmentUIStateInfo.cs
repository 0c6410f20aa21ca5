/*
 * Declares the kinds of appointment and a holder of four independent flags, each a plain field
 * read and written through its property with no checks or side effects.
 */
namespace DevExpress.XtraScheduler {
	public enum AppointmentType { Normal, Pattern, Occurrence, ChangedOccurrence, DeletedOccurrence }
	#region AppointmentUIStateInfo
	/// <summary>
	/// The state that views keep for an appointment while showing it.
	/// </summary>
	public class AppointmentUIStateInfo {
		/// <summary>
		/// Each flag starts false, since nothing here sets a default.
		/// </summary>
		bool hidden;
		bool excludeFromLayout;
		bool topMost;
		bool canDrop;
		public bool Hidden { get { return hidden; } set { hidden = value; } }
		public bool ExcludeFromLayout { get { return excludeFromLayout; } set { excludeFromLayout = value; } }
		public bool TopMost { get { return topMost; } set { topMost = value; } }
		public bool CanDrop { get { return canDrop; } set { canDrop = value; } }
	}
	#endregion
}
