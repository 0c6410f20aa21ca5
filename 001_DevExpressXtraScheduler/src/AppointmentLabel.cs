/*
 * Defines a label type, an object with a color, a display name and a menu caption, and a
 * collection of labels that fills itself with eleven standard labels as soon as it is constructed.
 * Every label constructor passes down to the three-argument form. The shorter forms use white as
 * the color and the display name as the menu caption. The collection's LoadDefaults pairs each
 * standard color with localized name and caption strings. It runs between BeginUpdate and
 * EndUpdate so the additions form one batch.
 */
namespace DevExpress.XtraScheduler {
	using System.ComponentModel;
	using System.Drawing;

	#region AppointmentLabel

	public class AppointmentLabel : UserInterfaceObject {
		/// <summary>
		/// A label built with no arguments is white and has empty display name and menu caption
		/// strings.
		/// </summary>
		public AppointmentLabel()
			: this(Color.White, string.Empty, string.Empty) {
		}
		/// <summary>
		/// One string serves as both the display name and the menu caption, and the color is white.
		/// </summary>
		public AppointmentLabel(string displayName)
			: this(displayName, displayName) {
		}
		public AppointmentLabel(string displayName, string menuCaption)
			: this(Color.White, displayName, menuCaption) {
		}
		public AppointmentLabel(Color color, string displayName)
			: this(color, displayName, displayName) {
		}
		public AppointmentLabel(Color color, string displayName, string menuCaption)
			: base(color, displayName, menuCaption) {
		}
		/// <summary>
		/// Designer serialization writes Color only when it differs from white, the color every
		/// constructor without a color argument assigns.
		/// </summary>
		protected override bool ShouldSerializeColor() {
			return Color != Color.White;
		}
	}
	#endregion

	#region AppointmentLabelCollection

	[ListBindable(BindableSupport.No)]
	public class AppointmentLabelCollection : UserInterfaceObjectCollection {
		/// <summary>
		/// Because the constructor loads defaults, a new collection starts with the eleven standard
		/// labels rather than empty.
		/// </summary>
		public AppointmentLabelCollection() {
			this.LoadDefaults();
		}
		[Description("Provides indexed access to individual items in the collection.")]
		public AppointmentLabel this[int index] {
			// The cast throws InvalidCastException if the item stored at the index is not an
			// AppointmentLabel.
			get { return (AppointmentLabel)GetItem(index); }
		}
		/// <summary>
		/// The returned collection already holds the standard labels, because its constructor calls
		/// LoadDefaults.
		/// </summary>
		protected override UserInterfaceObjectCollection CreateDefaultContent() {
			return new AppointmentLabelCollection();
		}
		/// <summary>
		/// Items the base creates from only a name and a caption get white as their color.
		/// </summary>
		protected override UserInterfaceObject CreateItem(string displayName, string menuCaption) {
			return new AppointmentLabel(Color.White, displayName, menuCaption);
		}
		public int Add(AppointmentLabel val) {
			return AddCore(val);
		}
		public override void LoadDefaults() {
			// The finally block runs EndUpdate even if a string lookup or an Add throws, so every
			// BeginUpdate stays paired with an EndUpdate.
			BeginUpdate();
			try {
				base.LoadDefaults();
				// The three-argument Add is inherited. Each call adds one item, so the order of
				// these calls is the order of the default labels by index.
				Add(Native.AppointmentLabelColor.None, 
					Localization.SchedulerLocalizer.GetString(Localization.SchedulerStringId.AppointmentLabel_None), 
					Localization.SchedulerLocalizer.GetString(Localization.SchedulerStringId.MenuCmd_AppointmentLabelNone));
				Add(Native.AppointmentLabelColor.Important, 
					Localization.SchedulerLocalizer.GetString(Localization.SchedulerStringId.AppointmentLabel_Important), 
					Localization.SchedulerLocalizer.GetString(Localization.SchedulerStringId.MenuCmd_AppointmentLabelImportant));
				Add(Native.AppointmentLabelColor.Business, 
					Localization.SchedulerLocalizer.GetString(Localization.SchedulerStringId.AppointmentLabel_Business), 
					Localization.SchedulerLocalizer.GetString(Localization.SchedulerStringId.MenuCmd_AppointmentLabelBusiness));
				Add(Native.AppointmentLabelColor.Personal, 
					Localization.SchedulerLocalizer.GetString(Localization.SchedulerStringId.AppointmentLabel_Personal), 
					Localization.SchedulerLocalizer.GetString(Localization.SchedulerStringId.MenuCmd_AppointmentLabelPersonal));
				Add(Native.AppointmentLabelColor.Vacation, 
					Localization.SchedulerLocalizer.GetString(Localization.SchedulerStringId.AppointmentLabel_Vacation), 
					Localization.SchedulerLocalizer.GetString(Localization.SchedulerStringId.MenuCmd_AppointmentLabelVacation));
				Add(Native.AppointmentLabelColor.MustAttend, 
					Localization.SchedulerLocalizer.GetString(Localization.SchedulerStringId.AppointmentLabel_MustAttend), 
					Localization.SchedulerLocalizer.GetString(Localization.SchedulerStringId.MenuCmd_AppointmentLabelMustAttend));
				Add(Native.AppointmentLabelColor.TravelRequired, 
					Localization.SchedulerLocalizer.GetString(Localization.SchedulerStringId.AppointmentLabel_TravelRequired), 
					Localization.SchedulerLocalizer.GetString(Localization.SchedulerStringId.MenuCmd_AppointmentLabelTravelRequired));
				Add(Native.AppointmentLabelColor.NeedsPreparation, 
					Localization.SchedulerLocalizer.GetString(Localization.SchedulerStringId.AppointmentLabel_NeedsPreparation), 
					Localization.SchedulerLocalizer.GetString(Localization.SchedulerStringId.MenuCmd_AppointmentLabelNeedsPreparation));
				Add(Native.AppointmentLabelColor.Birthday, 
					Localization.SchedulerLocalizer.GetString(Localization.SchedulerStringId.AppointmentLabel_Birthday), 
					Localization.SchedulerLocalizer.GetString(Localization.SchedulerStringId.MenuCmd_AppointmentLabelBirthday));
				Add(Native.AppointmentLabelColor.Anniversary, 
					Localization.SchedulerLocalizer.GetString(Localization.SchedulerStringId.AppointmentLabel_Anniversary), 
					Localization.SchedulerLocalizer.GetString(Localization.SchedulerStringId.MenuCmd_AppointmentLabelAnniversary));
				Add(Native.AppointmentLabelColor.PhoneCall, 
					Localization.SchedulerLocalizer.GetString(Localization.SchedulerStringId.AppointmentLabel_PhoneCall), 
					Localization.SchedulerLocalizer.GetString(Localization.SchedulerStringId.MenuCmd_AppointmentLabelPhoneCall));
			}
			finally {
				EndUpdate();
			}
		}
	}
	#endregion
}
