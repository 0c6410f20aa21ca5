/*
 * Holds appointment statuses. It fills itself on construction with one status for every
 * AppointmentStatusType value except Custom, and maps a status type to its index or to a status
 * object, with a fallback to the first item.
 */
namespace DevExpress.XtraScheduler {
	using System;
	using System.ComponentModel;
	using System.Drawing;

	#region AppointmentStatusCollection

	[ListBindable(BindableSupport.No)]
	public class AppointmentStatusCollection : UserInterfaceObjectCollection {
		public AppointmentStatusCollection() {
			this.LoadDefaults();
		}

		[Description("Gets the AppointmentStatus object specified by the appointment status type.")]
		public AppointmentStatus this[int index] {
			get { return (AppointmentStatus)GetItem(index); }
		}
		[Description("Gets the AppointmentStatus object specified by the appointment status type.")]
		public AppointmentStatus this[AppointmentStatusType type] { 
			get { return GetDefaultStatus(type); }
		}
		public int Add(AppointmentStatus val) {
			return AddCore(val);
		}
		public override void LoadDefaults() {
			BeginUpdate();
			try {
				base.LoadDefaults();
				// Enum.GetValues returns the values sorted by their underlying numbers, so the
				// default statuses follow that order.
				AppointmentStatusType[] types = (AppointmentStatusType[])Enum.GetValues(typeof(AppointmentStatusType));
				for (int i = 0; i < types.Length; i++) {
					if (types[i] == AppointmentStatusType.Custom) continue;
					Add(AppointmentStatus.CreateInstance(types[i]));
				}
			}
			finally {
				EndUpdate();
			}
		}
		protected override UserInterfaceObject CreateItem(string displayName, string menuCaption) {
			return new AppointmentStatus(AppointmentStatusType.Custom, Color.White, displayName, menuCaption);
		}
		#region GetDefaultStatus
		/// <summary>
		/// If the type is not found, including Custom, the first status is used instead. For
		/// example, asking for Custom in a collection of four gives item 0. The result is null only
		/// when the collection is empty.
		/// </summary>
		protected internal AppointmentStatus GetDefaultStatus(AppointmentStatusType type) {
			int index  = GetStandardStatusId(type);
			if (index < 0 && Count > 0)
				index = 0;
			if (index < 0) return null;
			return this[index];
		}
		#endregion
		#region GetStandardStatusId
		/// <summary>
		/// Custom always gives -1. Any other type gives the index of the first status with a
		/// matching Type, or -1 if none matches.
		/// </summary>
		public int GetStandardStatusId(AppointmentStatusType type) {
			if (type != AppointmentStatusType.Custom)
				for (int i = 0; i < Count; i++) {
					if (this[i].Type == type) return i;
				}
			return -1;
		}
		#endregion
		protected override UserInterfaceObjectCollection CreateDefaultContent() {
			return new AppointmentStatusCollection();
		}
	}
	#endregion
}
