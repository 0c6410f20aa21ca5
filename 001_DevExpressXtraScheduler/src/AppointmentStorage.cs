/*
 * Keeps scheduler objects in a collection tied to a data manager that binds them to an external
 * data source, with properties that pass straight through to that manager. The base class
 * constructor builds both parts through two abstract factory methods, first the collection and
 * then the manager, so a subclass's manager can be given the collection already made. The
 * appointment subclass adds label and status collections, narrows the inherited members to
 * appointment types by casting, and filters appointments in a time range by raising a storage
 * event for each one.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraScheduler.Data;
using System.ComponentModel;
using DevExpress.Data.Helpers;

namespace DevExpress.XtraScheduler {
	#region PersistentObjectStorage
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class PersistentObjectStorage : IDisposable {
		#region Fields
		PersistentObjectCollection items;
		SchedulerStorage storage;
		DataManager dataManager;
		#endregion

		/// <summary>
		/// Runs the abstract factories before any subclass constructor body, so an override must
		/// not rely on fields the subclass sets in its own constructor. CreateCollection must run
		/// first because AppointmentStorage.CreateDataManager passes Items, which reads the field
		/// assigned here.
		/// </summary>
		public PersistentObjectStorage(SchedulerStorage storage) {
			this.storage = storage;
			this.items = CreateCollection();
			this.dataManager = CreateDataManager();
		}

		#region Properties
		[Description("Gets or sets the object used as the data source to store persistent objects (appointments or resources). "), DefaultValue(null)]
		[Category("Data")]
		[AttributeProvider(typeof(System.ComponentModel.IListSource))]
		public object DataSource {
			get { return dataManager.DataSource; }
			set { dataManager.DataSource = value; }
		}
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor)),
		DefaultValue(""), Category("Data"), Description("Gets or sets the data source member which supplies data to the storage object.")
		]
		public string DataMember {
			get { return dataManager.DataMember; }
			set { dataManager.DataMember = value; }
		}
		[Description("Gets an object that allows the persistent properties of the persistent objects maintained by the current storage to be bound to appropriate fields in the data source."),
DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Data")]
		public MappingInfoBase Mappings {
			get {
				return DataManager.MappingInfo;
			}
		}
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content), Category("Data")]
		public MappingCollection CustomFieldMappings { get { return DataManager.CustomFieldMappings; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Category("Data"), Browsable(false)]
		public PersistentObjectCollection Items {
			get { return items; }
		}
		[Description("Provides indexed access to individual items in the collection.")]
		public PersistentObject this[int index] { get { return Items[index]; } }
		[Browsable(false)]
		public int Count { get { return Items.Count; } }
		[DefaultValue(true)]
		public bool AutoReload { get { return DataManager.AutoReload; } set { DataManager.AutoReload = value; } }
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataManager DataManager { get { return dataManager; } }
		protected SchedulerStorage Storage { get { return storage; } }
		[Browsable(false)]
		public bool UnboundMode { get { return DataManager.UnboundMode; } }
		#endregion

		public void Dispose() {
			// Setting the field to null makes a second Dispose call do nothing; members that go
			// through DataManager get null afterwards.
			if (dataManager != null) {
				dataManager.Dispose();
				dataManager = null;
			}
		}
		public void Clear() {
			Items.Clear();
		}
#region CustomFields
		public void CreateCustomFields(PersistentObject obj) {
			// Custom fields are created only for an object that has none yet, so calling this
			// again on the same object leaves its existing fields alone.
			if (obj != null && obj.CustomFields.Count <= 0) {
				DataManager.CreateCustomFields(obj);
			}
		}
#endregion
		protected abstract PersistentObjectCollection CreateCollection();
		protected abstract DataManager CreateDataManager();
	}
	#endregion

	#region AppointmentStorage
	public class AppointmentStorage : PersistentObjectStorage {
		#region Fields
		AppointmentLabelCollection labels;
		AppointmentStatusCollection statuses;
		#endregion

		public AppointmentStorage(SchedulerStorage storage) : base(storage) {
			this.labels = new AppointmentLabelCollection();
			this.statuses = new AppointmentStatusCollection();
		}

		#region Properties
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Appearance")]
		[Description("Gets the collection of appointment statuses.")]
		public AppointmentStatusCollection Statuses { get { return statuses; } }
		/// <summary>
		/// Follows the designer's ShouldSerialize and Reset naming pattern, so statuses are written
		/// to designer code only when they differ from the defaults, and a reset reloads the
		/// defaults.
		/// </summary>
		bool ShouldSerializeStatuses() {
			return !statuses.HasDefaultContent();
		}
		void ResetStatuses() {
			statuses.LoadDefaults();
		}
		[Description("Gets the collection of appointment labels."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Appearance")]
		public AppointmentLabelCollection Labels { get { return labels; } }
		/// <summary>
		/// Same designer pattern as for statuses, applied to labels.
		/// </summary>
		bool ShouldSerializeLabels() {
			return !labels.HasDefaultContent();
		}
		void ResetLabels() {
			labels.LoadDefaults();
		}

		#region Behavior
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new AppointmentDataManager DataManager { get { return (AppointmentDataManager)base.DataManager; } }

#region Appointments
		[Description("Provides indexed access to individual items in the collection which can be accessed via the storage's AppointmentStorage.Items property.")]
		public new Appointment this[int index] { get { return (Appointment)base[index]; } }
		[Browsable(false), Category("Data"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new AppointmentCollection Items { get { return (AppointmentCollection)base.Items; } }
		[Category("Data"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Description("Gets an object that allows the persistent properties of the appointments maintained by the current storage to be bound to appropriate fields in the data source.")
		]
		public new AppointmentMappingInfo Mappings { get { return (AppointmentMappingInfo)base.Mappings; } }
		[Category("Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new AppointmentCustomFieldMappingCollection CustomFieldMappings { get { return (AppointmentCustomFieldMappingCollection)base.CustomFieldMappings; } }
		#endregion

		[Description("Gets or sets a value indicating how the time of scheduled appointments should be saved."), Category("Behavior"), DefaultValue(DateSavingType.LocalTime)]
		public DateSavingType DateSaving { get { return DataManager.DateSaving; } set { DataManager.DateSaving = value; } }
		[Browsable(false)]
		public bool SupportsRecurrence { get { return (DataManager.Mappings["Type"] != null && DataManager.Mappings["RecurrenceInfo"] != null); } }
		[Browsable(false)]
		public bool SupportsReminders { get { return DataManager.Mappings["ReminderInfo"] != null; } }
		#endregion
		#endregion

		protected override PersistentObjectCollection CreateCollection() {
			return new AppointmentCollection(Storage);
		}

		protected override DataManager CreateDataManager() {
			// Gives the manager the same collection that was just created, so data loaded by the
			// manager and edits made through Items refer to one collection.
			return new AppointmentDataManager(Storage, Items);
		}

		protected internal AppointmentBaseCollection GetFilteredAppointments(DateTime start, DateTime end) {
			// With no filter handler assigned, the collection from Items is returned as is, and no
			// event objects are built.
			if (!Storage.OnFilterAppointmentAssigned)
				return Items.GetAppointments(start, end);
			// A new collection holds the kept appointments, so the one from Items is never changed
			// here.
			AppointmentBaseCollection result = new AppointmentBaseCollection();
			AppointmentBaseCollection all = Items.GetAppointments(start, end);
			int count = all.Count;
			// Each appointment gets its own cancel event args and is kept unless the handler sets
			// Cancel. For example, if three appointments fall in the range and the handler cancels
			// the second one, the result holds the first and third.
			for (int i = 0; i < count; i++) {
				Appointment apt = all[i];
				PersistentObjectCancelEventArgs e = new PersistentObjectCancelEventArgs(apt);
				Storage.RaiseFilterAppointment(e);
				if (!e.Cancel)
					result.Add(apt);
			}
			return result;
		}
		/// <summary>
		/// This and the public methods after it pass straight through to the appointment
		/// collection, so their rules on duplicates, nulls and missing items are the collection's
		/// rules.
		/// </summary>
		public bool IsNewAppointment(Appointment apt) {
			return Items.IsNewAppointment(apt);
		}
		public void AddRange(Appointment[] items) {
			Items.AddRange(items);
		}
		public int Add(Appointment apt) {
			return Items.Add(apt);
		}
		public void Remove(Appointment apt) {
			Items.Remove(apt);
		}
		public bool Contains(Appointment apt) {
			return Items.Contains(apt);
		}
		/// <summary>
		/// Exceptions and occurrences are resolved by the collection against the given recurrence
		/// pattern appointment.
		/// </summary>
		public AppointmentBaseCollection GetExceptions(Appointment pattern) {
			return Items.GetExceptions(pattern);
		}
		public Appointment GetOccurrence(Appointment pattern, int recurrenceIndex) {
			return Items.GetOccurrence(pattern, recurrenceIndex);
		}
		/// <summary>
		/// The recurrence index picks which occurrence of the pattern the new exception replaces,
		/// and the type sets what kind of exception is made.
		/// </summary>
		public Appointment CreateException(Appointment pattern, AppointmentType type, int recurrenceIndex) {
			return Items.CreateException(pattern, type, recurrenceIndex);
		}
		public void RestoreOccurrence(Appointment apt) {
			Items.RestoreOccurrence(apt);
		}
		/// <summary>
		/// Conflicts are looked for only within the given interval, and the collection decides
		/// which appointments count as conflicting.
		/// </summary>
		public AppointmentBaseCollection GetConflicts(Appointment appointment, TimeInterval interval) {
			return Items.GetConflicts(appointment, interval);
		}
	}
	#endregion
}
