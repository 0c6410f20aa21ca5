using System;

namespace DevExpress.XtraScheduler.Data {
	#region DataManager
	/// <summary>
	/// Loads a storage's objects from its data source through the mappings, and writes their
	/// changes back. Without a data source the storage is unbound and keeps its objects itself.
	/// </summary>
	public abstract class DataManager : IDisposable {
		SchedulerStorage storage;
		PersistentObjectCollection objects;
		object dataSource;
		string dataMember = string.Empty;
		bool autoReload = true;
		MappingInfoBase mappingInfo;
		MappingCollection customFieldMappings;
		MappingCollection mappings = new MappingCollection();
		protected DataManager(SchedulerStorage storage, PersistentObjectCollection objects) {
			this.storage = storage;
			this.objects = objects;
			this.mappingInfo = CreateMappingInfo();
			this.customFieldMappings = CreateCustomMappingsCollection();
		}
		public SchedulerStorage Storage { get { return storage; } }
		public object DataSource { get { return dataSource; } set { dataSource = value; } }
		public string DataMember { get { return dataMember; } set { dataMember = value; } }
		public bool AutoReload { get { return autoReload; } set { autoReload = value; } }
		public bool UnboundMode { get { return dataSource == null; } }
		public MappingInfoBase MappingInfo { get { return mappingInfo; } }
		public MappingCollection CustomFieldMappings { get { return customFieldMappings; } }
		public MappingCollection Mappings { get { return mappings; } }
		public int RowCount { get { throw new NotImplementedException(); } }
		public virtual void Dispose() {
		}
		public void CreateCustomFields(PersistentObject obj) { throw new NotImplementedException(); }
		public object GetObjectRow(PersistentObject obj) { throw new NotImplementedException(); }
		public object GetObjectValue(PersistentObject obj, string columnName) { throw new NotImplementedException(); }
		public void SetObjectValue(PersistentObject obj, string columnName, object value) { throw new NotImplementedException(); }
		protected PersistentObject LoadObject(int rowHandle) { throw new NotImplementedException(); }
		protected abstract MappingInfoBase CreateMappingInfo();
		protected abstract MappingCollection CreateCustomMappingsCollection();
		protected virtual void ResetMappings() {
			mappings.Clear();
		}
		protected abstract PersistentObject CreateObject(int rowHandle);
		protected abstract void LoadCollectionItems(PersistentObjectCollection target);
		protected internal virtual void RaiseObjectCollectionLoaded() {
		}
		protected virtual void RaiseObjectCollectionCleared() {
		}
		protected internal virtual void RaiseObjectCollectionAutoReloading(CancelListChangedEventArgs args) {
		}
		protected virtual void RaiseObjectInserted(PersistentObject obj) {
		}
		protected virtual void RaiseObjectChanging(PersistentObject obj) {
		}
		protected virtual void RaiseObjectChanged(PersistentObject obj) {
		}
		protected virtual void RaiseObjectDeleted(PersistentObject obj) {
		}
	}
	#endregion
	#region AppointmentDataManager
	public class AppointmentDataManager : DataManager {
		DateSavingType dateSaving = DateSavingType.LocalTime;
		public AppointmentDataManager(SchedulerStorage storage, AppointmentCollection appointments)
			: base(storage, appointments) {
		}
		public DateSavingType DateSaving { get { return dateSaving; } set { dateSaving = value; } }
		protected override MappingInfoBase CreateMappingInfo() {
			return new AppointmentMappingInfo(this);
		}
		protected override MappingCollection CreateCustomMappingsCollection() {
			return new AppointmentCustomFieldMappingCollection(this);
		}
		protected override PersistentObject CreateObject(int rowHandle) {
			return new Appointment();
		}
		protected override void LoadCollectionItems(PersistentObjectCollection target) { throw new NotImplementedException(); }
	}
	#endregion
}
