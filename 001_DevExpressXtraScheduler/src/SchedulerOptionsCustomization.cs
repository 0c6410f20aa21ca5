/*
 * Stores the end-user permissions for appointment operations. Eight UsedAppointmentType settings
 * cover copy, create, delete, drag, edit, resize, in-place editing and dragging between resources,
 * and there is also a multi-select flag and a conflicts mode. The constructor fills every field
 * through Reset, so a new instance matches the DefaultValue attributes. Unlike the notification
 * options in the sibling files, this class derives from BaseOptions, and its setters only store
 * the new value. They call no OnChanged, so listeners are not told when a permission changes.
 */
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.Utils.Controls;
using DevExpress.Utils.Serializing;
namespace DevExpress.XtraScheduler {
	#region SchedulerOptionsCustomization
	public class SchedulerOptionsCustomization : BaseOptions {
		#region Fields
		/// <summary>
		/// Each UsedAppointmentType field is read and written only by its matching property and by
		/// Reset, which sets it to UsedAppointmentType.All.
		/// </summary>
		UsedAppointmentType allowAppointmentDrag;
		UsedAppointmentType allowAppointmentResize;
		UsedAppointmentType allowAppointmentDelete;
		UsedAppointmentType allowAppointmentCopy;
		UsedAppointmentType allowAppointmentCreate;
		UsedAppointmentType allowAppointmentEdit;
		UsedAppointmentType allowInplaceEditor;
		UsedAppointmentType allowAppointmentDragBetweenResources;
		bool allowAppointmentMultiSelect;
		AppointmentConflictsMode allowAppointmentConflicts;
		#endregion
		/// <summary>
		/// Calling Reset here means the fields start at the values Reset assigns, which match the
		/// DefaultValue attributes below, instead of at their type defaults.
		/// </summary>
		public SchedulerOptionsCustomization() {
			Reset();
		}
		#region Properties
		[Description("Gets or sets a value that specifies whether an end-user is allowed to copy appointments.")]
		[DefaultValue(UsedAppointmentType.All)]
		[XtraSerializableProperty()]
		public UsedAppointmentType AllowAppointmentCopy {
			get { return allowAppointmentCopy; }
			set {
				// The equality check returns early on an unchanged value; since nothing is raised
				// either way, the only effect of a set is the assignment.
				if (allowAppointmentCopy == value)
					return;
				allowAppointmentCopy = value;
			}
		}
		[DefaultValue(UsedAppointmentType.All)]
		[XtraSerializableProperty()]
		[Description("Gets or sets a value that specifies whether an end-user is allowed to create new appointments.")]
		public UsedAppointmentType AllowAppointmentCreate {
			get { return allowAppointmentCreate; }
			set {
				if (allowAppointmentCreate == value)
					return;
				allowAppointmentCreate = value;
			}
		}
		[XtraSerializableProperty()]
		[Description("Gets or sets a value that specifies whether an end-user is allowed to delete appointments.")]
		[DefaultValue(UsedAppointmentType.All)]
		public UsedAppointmentType AllowAppointmentDelete {
			get { return allowAppointmentDelete; }
			set {
				if (allowAppointmentDelete == value)
					return;
				allowAppointmentDelete = value;
			}
		}
		[DefaultValue(UsedAppointmentType.All)]
		[XtraSerializableProperty()]
		[Description("Gets or sets a value that specifies whether an end-user is allowed to drag and drop appointments to another time slot or date.")]
		public UsedAppointmentType AllowAppointmentDrag {
			get { return allowAppointmentDrag; }
			set {
				// This is the same guarded store as the other setters; changing drag permission
				// here leaves AllowAppointmentDragBetweenResources alone, because that is a
				// separate field.
				if (allowAppointmentDrag == value)
					return;
				allowAppointmentDrag = value;
			}
		}
		[DefaultValue(UsedAppointmentType.All)]
		[XtraSerializableProperty()]
		[Description("Gets or sets a value that specifies whether an end-user is allowed to edit appointments.")]
		public UsedAppointmentType AllowAppointmentEdit {
			get { return allowAppointmentEdit; }
			set {
				if (allowAppointmentEdit == value)
					return;
				allowAppointmentEdit = value;
			}
		}
		[Description("Gets or set a value that specifies whether an end-user is allowed to change the time boundaries of appointments.")]
		[DefaultValue(UsedAppointmentType.All)]
		[XtraSerializableProperty()]
		public UsedAppointmentType AllowAppointmentResize {
			get { return allowAppointmentResize; }
			set {
				if (allowAppointmentResize == value)
					return;
				allowAppointmentResize = value;
			}
		}
		[DefaultValue(UsedAppointmentType.All)]
		[XtraSerializableProperty()]
		[Description("Gets or sets a value that specifies whether an end-user is allowed to drag and drop appointments between resources.")]
		public UsedAppointmentType AllowAppointmentDragBetweenResources {
			get { return allowAppointmentDragBetweenResources; }
			set {
				if (allowAppointmentDragBetweenResources == value)
					return;
				allowAppointmentDragBetweenResources = value;
			}
		}
		[Description("Gets or sets a value that specifies whether an inplace editor can be activated for an appointment.")]
		[DefaultValue(UsedAppointmentType.All)]
		[XtraSerializableProperty()]
		public UsedAppointmentType AllowInplaceEditor {
			get { return allowInplaceEditor; }
			set {
				if (allowInplaceEditor == value)
					return;
				allowInplaceEditor = value;
			}
		}
		[XtraSerializableProperty()]
		[Description("Gets or sets a value that specifies whether an end-user is allowed to select more than one appointment simultaneously.")]
		[DefaultValue(true)]
		public bool AllowAppointmentMultiSelect {
			get { return allowAppointmentMultiSelect; }
			set {
				if (allowAppointmentMultiSelect == value)
					return;
				allowAppointmentMultiSelect = value;
			}
		}
		/// <summary>
		/// Holds an AppointmentConflictsMode rather than a UsedAppointmentType; Reset sets it to
		/// Allowed, matching its DefaultValue attribute.
		/// </summary>
		[XtraSerializableProperty()]
		[Description("Gets or sets a value that specifies whether an end-user is allowed to share the schedule time between two or more appointments.")]
		[DefaultValue(AppointmentConflictsMode.Allowed)]
		public AppointmentConflictsMode AllowAppointmentConflicts {
			get { return allowAppointmentConflicts; }
			set {
				if (allowAppointmentConflicts == value)
					return;
				allowAppointmentConflicts = value;
			}
		}
		#endregion
		#region IBaseOptions implementation
		/// <summary>
		/// Assigns fields directly, bypassing the setters. Each value here must stay equal to the
		/// property's DefaultValue attribute, because designers and serializers that honor
		/// DefaultValue treat a value equal to it as the default and skip persisting it; a mismatch
		/// would lose or misreport the setting.
		/// </summary>
		public override void Reset() {
			allowAppointmentCopy = UsedAppointmentType.All;
			allowAppointmentCreate = UsedAppointmentType.All;
			allowAppointmentDelete = UsedAppointmentType.All;
			allowAppointmentDrag = UsedAppointmentType.All;
			allowAppointmentEdit = UsedAppointmentType.All;
			allowAppointmentResize = UsedAppointmentType.All;
			allowInplaceEditor = UsedAppointmentType.All;
			allowAppointmentDragBetweenResources = UsedAppointmentType.All;
			// The multi-select flag and the conflicts mode are the two settings not of type
			// UsedAppointmentType, so they get true and Allowed instead of All.
			allowAppointmentMultiSelect = true;
			allowAppointmentConflicts = AppointmentConflictsMode.Allowed;
		}
		#endregion
	}
	#endregion
}
