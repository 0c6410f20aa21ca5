/*
 * Holds the fixed colours of the standard appointment labels, one field per label. They run from
 * None to PhoneCall, in the same order as the AppointmentLabel ids of SchedulerStringId.
 */
using System.Drawing;

namespace DevExpress.XtraScheduler.Native {
	#region AppointmentLabelColor
	/// <summary>
	/// The colours of the standard appointment labels.
	/// </summary>
	public class AppointmentLabelColor {
		/// <summary>
		/// C# can't declare a Color as const, so each colour is a static readonly field, set once
		/// when the class is initialized.
		/// </summary>
		public static readonly Color None = Color.White;
		public static readonly Color Important = Color.LightPink;
		public static readonly Color Business = Color.LightSkyBlue;
		public static readonly Color Personal = Color.PaleGreen;
		public static readonly Color Vacation = Color.Wheat;
		public static readonly Color MustAttend = Color.SandyBrown;
		public static readonly Color TravelRequired = Color.PaleTurquoise;
		public static readonly Color NeedsPreparation = Color.YellowGreen;
		public static readonly Color Birthday = Color.Plum;
		public static readonly Color Anniversary = Color.Aquamarine;
		public static readonly Color PhoneCall = Color.Khaki;
	}
	#endregion
}
