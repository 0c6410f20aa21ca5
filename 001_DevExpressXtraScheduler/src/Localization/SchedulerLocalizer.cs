/*
 * Maps each scheduler interface text id to its English text. GetString uses an id's numeric value
 * as an index into a string array kept in the same order as the enum, so adding, removing or
 * moving an enum member needs the same change in the array. Both hold thirty entries. Each menu
 * command text repeats a display name or label with an ampersand before one letter.
 */
namespace DevExpress.XtraScheduler.Localization {
	public enum SchedulerStringId {
		ViewDisplayName_Week, ViewDisplayName_Month, MenuCmd_SwitchToWeekView, MenuCmd_SwitchToMonthView,
		AppointmentLabel_None, AppointmentLabel_Important, AppointmentLabel_Business, AppointmentLabel_Personal,
		AppointmentLabel_Vacation, AppointmentLabel_MustAttend, AppointmentLabel_TravelRequired,
		AppointmentLabel_NeedsPreparation, AppointmentLabel_Birthday, AppointmentLabel_Anniversary, AppointmentLabel_PhoneCall,
		MenuCmd_AppointmentLabelNone, MenuCmd_AppointmentLabelImportant, MenuCmd_AppointmentLabelBusiness,
		MenuCmd_AppointmentLabelPersonal, MenuCmd_AppointmentLabelVacation, MenuCmd_AppointmentLabelMustAttend,
		MenuCmd_AppointmentLabelTravelRequired, MenuCmd_AppointmentLabelNeedsPreparation, MenuCmd_AppointmentLabelBirthday,
		MenuCmd_AppointmentLabelAnniversary, MenuCmd_AppointmentLabelPhoneCall,
		AppointmentStatus_Free, AppointmentStatus_Tentative, AppointmentStatus_Busy, AppointmentStatus_OutOfOffice
	}
	#region SchedulerLocalizer
	/// <summary>
	/// Gives the user interface texts of the scheduler by their ids.
	/// </summary>
	public class SchedulerLocalizer {
		// In the order of SchedulerStringId.
		static readonly string[] strings = {
			"Week View", "Month View", "&Week View", "&Month View",
			"None", "Important", "Business", "Personal",
			"Vacation", "Must Attend", "Travel Required",
			"Needs Preparation", "Birthday", "Anniversary", "Phone Call",
			"&None", "&Important", "&Business",
			"&Personal", "&Vacation", "Must &Attend",
			"&Travel Required", "&Needs Preparation", "Bi&rthday",
			"Anni&versary", "Phone &Call",
			"Free", "Tentative", "Busy", "Out Of Office"
		};
		/// <summary>
		/// For example, AppointmentLabel_None is the fifth member, value 4, and index 4 holds
		/// "None". An id cast from a number outside 0 to 29 gives an index outside the array, which
		/// throws IndexOutOfRangeException.
		/// </summary>
		public static string GetString(SchedulerStringId id) {
			return strings[(int)id];
		}
	}
	#endregion
}
