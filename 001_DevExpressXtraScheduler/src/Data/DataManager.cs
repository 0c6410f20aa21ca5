using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace DevExpress.XtraScheduler.Data {
	#region DataManager
	/// <summary>
	/// Loads a storage's objects from its data source through the mappings, and writes their
	/// changes back. Without a data source the storage is unbound and keeps its objects itself.
	/// The source is reached through a CurrencyManager, so a DataTable, a DataSet with a member or
	/// any list serves; with AutoReload, a change made to the source from outside loads the
	/// objects again.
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
		CurrencyManager currencyManager;
		PropertyDescriptorCollection rowProperties;
		Hashtable objectRows = new Hashtable();
		int lockCount;
		bool loading;
		protected DataManager(SchedulerStorage storage, PersistentObjectCollection objects) {
			this.storage = storage;
			this.objects = objects;
			this.mappingInfo = CreateMappingInfo();
			this.customFieldMappings = CreateCustomMappingsCollection();
			objects.DataManager = this;
			mappingInfo.Changed += new EventHandler(OnMappingInfoChanged);
			ResetMappings();
		}
		public SchedulerStorage Storage { get { return storage; } }
		public object DataSource {
			get { return dataSource; }
			set {
				if(dataSource == value)
					return;
				dataSource = value;
				OnDataSourceChanged();
			}
		}
		public string DataMember {
			get { return dataMember; }
			set {
				if(dataMember == value)
					return;
				dataMember = value;
				OnDataSourceChanged();
			}
		}
		public bool AutoReload { get { return autoReload; } set { autoReload = value; } }
		public bool UnboundMode { get { return dataSource == null; } }
		public MappingInfoBase MappingInfo { get { return mappingInfo; } }
		public MappingCollection CustomFieldMappings { get { return customFieldMappings; } }
		/// <summary>
		/// The mappings in use: unbound, one for each property; bound, those of MappingInfo whose
		/// data field the source has.
		/// </summary>
		public MappingCollection Mappings { get { return mappings; } }
		public int RowCount { get { return currencyManager != null ? currencyManager.List.Count : 0; } }
		public virtual void Dispose() {
			mappingInfo.Changed -= new EventHandler(OnMappingInfoChanged);
			UnsubscribeList();
		}
		public void CreateCustomFields(PersistentObject obj) {
			foreach(MappingBase mapping in customFieldMappings)
				obj.CustomFields[mapping.Name] = null;
		}
		/// <summary>
		/// The item of the data source that holds the object, or null when it has none.
		/// </summary>
		public object GetObjectRow(PersistentObject obj) {
			return objectRows[obj];
		}
		public object GetObjectValue(PersistentObject obj, string columnName) {
			object row = GetObjectRow(obj);
			PropertyDescriptor property = FindRowProperty(columnName);
			return row != null && property != null ? property.GetValue(row) : null;
		}
		public void SetObjectValue(PersistentObject obj, string columnName, object value) {
			object row = GetObjectRow(obj);
			if(row == null)
				return;
			lockCount++;
			try {
				SetRowValue(row, columnName, value);
			}
			finally {
				lockCount--;
			}
		}
		/// <summary>
		/// Null when a required mapping has no value in the row, so that the row is skipped.
		/// </summary>
		protected PersistentObject LoadObject(int rowHandle) {
			object row = currencyManager.List[rowHandle];
			foreach(string name in mappingInfo.GetRequiredMappingNames()) {
				MappingBase mapping = mappings[name];
				if(mapping == null || GetRowValue(row, mapping.Member) == null)
					return null;
			}
			PersistentObject obj = CreateObject(rowHandle);
			obj.RowHandle = rowHandle;
			CreateCustomFields(obj);
			obj.BeginUpdate();
			try {
				LoadValues(obj, row, mappings);
				LoadValues(obj, row, customFieldMappings);
			}
			finally {
				obj.EndUpdate(false);
			}
			objectRows[obj] = row;
			return obj;
		}
		void LoadValues(PersistentObject obj, object row, MappingCollection mappings) {
			foreach(MappingBase mapping in mappings) {
				object value = GetRowValue(row, mapping.Member);
				if(value != null)
					mapping.SetValue(obj, value);
			}
		}
		protected abstract MappingInfoBase CreateMappingInfo();
		protected abstract MappingCollection CreateCustomMappingsCollection();
		protected virtual void ResetMappings() {
			mappings.Clear();
		}
		protected abstract PersistentObject CreateObject(int rowHandle);
		protected abstract void LoadCollectionItems(PersistentObjectCollection target);
		/// <summary>
		/// Converts a value read from the data source; null stands for an empty field.
		/// </summary>
		protected virtual object ConvertFromRowValue(object value) {
			return value;
		}
		protected virtual object ConvertToRowValue(object value) {
			return value;
		}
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
		#region Binding
		void OnDataSourceChanged() {
			UnsubscribeList();
			currencyManager = null;
			if(dataSource != null) {
				currencyManager = (CurrencyManager)new BindingContext()[dataSource, dataMember];
				currencyManager.ListChanged += new ListChangedEventHandler(OnListChanged);
			}
			Reload();
		}
		void UnsubscribeList() {
			if(currencyManager != null)
				currencyManager.ListChanged -= new ListChangedEventHandler(OnListChanged);
		}
		void OnMappingInfoChanged(object sender, EventArgs e) {
			if(!UnboundMode)
				Reload();
		}
		/// <summary>
		/// A change that this manager did not make itself reloads the objects, unless a handler of
		/// the AutoReloading event cancels it.
		/// </summary>
		void OnListChanged(object sender, ListChangedEventArgs e) {
			if(lockCount > 0 || loading || !autoReload)
				return;
			CancelListChangedEventArgs args = new CancelListChangedEventArgs(e.ListChangedType, e.NewIndex);
			RaiseObjectCollectionAutoReloading(args);
			if(!args.Cancel)
				Reload();
		}
		/// <summary>
		/// Clears the objects and, when bound, loads them from the data source again.
		/// </summary>
		protected internal void Reload() {
			loading = true;
			try {
				objects.Clear();
				foreach(PersistentObject obj in objectRows.Keys)
					Detach(obj);
				objectRows.Clear();
				UpdateMappings();
				if(!UnboundMode)
					LoadCollectionItems(objects);
			}
			finally {
				loading = false;
			}
			RaiseObjectCollectionLoaded();
		}
		void UpdateMappings() {
			if(UnboundMode) {
				rowProperties = null;
				ResetMappings();
				return;
			}
			mappings.Clear();
			rowProperties = currencyManager.GetItemProperties();
			foreach(MappingBase mapping in mappingInfo.CreateMappings())
				if(FindRowProperty(mapping.Member) != null)
					mappings.Add(mapping);
		}
		PropertyDescriptor FindRowProperty(string name) {
			return rowProperties != null ? rowProperties.Find(name, true) : null;
		}
		object GetRowValue(object row, string member) {
			PropertyDescriptor property = FindRowProperty(member);
			object value = property != null ? property.GetValue(row) : null;
			return value != null && value != DBNull.Value ? ConvertFromRowValue(value) : null;
		}
		/// <summary>
		/// A data row takes DBNull for an empty value, any other item null.
		/// </summary>
		void SetRowValue(object row, string member, object value) {
			PropertyDescriptor property = FindRowProperty(member);
			if(property == null || property.IsReadOnly)
				return;
			if(value == null || value == DBNull.Value)
				value = row is DataRowView ? DBNull.Value : null;
			property.SetValue(row, value);
		}
		#endregion
		#region Objects
		internal void OnObjectInserted(PersistentObject obj) {
			Attach(obj);
			if(loading)
				return;
			AddRow(obj);
			RaiseObjectInserted(obj);
		}
		internal virtual void OnObjectRemoved(PersistentObject obj) {
			Detach(obj);
			DeleteRow(obj);
			RaiseObjectDeleted(obj);
		}
		internal void OnObjectsCleared() {
			RaiseObjectCollectionCleared();
		}
		internal void Detach(PersistentObject obj) {
			obj.StateChanged -= new PersistentObjectStateChangedEventHandler(OnObjectStateChanged);
		}
		void Attach(PersistentObject obj) {
			obj.StateChanged += new PersistentObjectStateChangedEventHandler(OnObjectStateChanged);
		}
		/// <summary>
		/// A deleted object leaves the collection; an exception that a pattern creates or drops gets
		/// or loses its own row; a changed object is written to its row. A change, and an exception
		/// dropped so that its occurrence comes back, are raised as changes of the object.
		/// </summary>
		void OnObjectStateChanged(object sender, PersistentObjectStateChangedEventArgs e) {
			PersistentObject obj = e.Object;
			switch(e.State) {
				case PersistentObjectState.Deleted:
					if(objects.Contains(obj))
						objects.Remove(obj);
					break;
				case PersistentObjectState.Created:
					Attach(obj);
					AddRow(obj);
					break;
				case PersistentObjectState.ChildDeleted:
					Detach(obj);
					DeleteRow(obj);
					RaiseObjectChanged(obj);
					break;
				default:
					RaiseObjectChanging(obj);
					WriteRow(obj, GetObjectRow(obj));
					RaiseObjectChanged(obj);
					break;
			}
		}
		/// <summary>
		/// A list that cannot make a new item itself gets one of its item type.
		/// </summary>
		void AddRow(PersistentObject obj) {
			if(UnboundMode || loading)
				return;
			IList list = currencyManager.List;
			lockCount++;
			try {
				IBindingList bindingList = list as IBindingList;
				object row;
				if(bindingList != null && bindingList.AllowNew)
					row = bindingList.AddNew();
				else {
					row = Activator.CreateInstance(ListBindingHelper.GetListItemType(list));
					list.Add(row);
				}
				objectRows[obj] = row;
				WriteRow(obj, row);
			}
			finally {
				lockCount--;
			}
		}
		void WriteRow(PersistentObject obj, object row) {
			if(row == null)
				return;
			lockCount++;
			try {
				IEditableObject editableRow = row as IEditableObject;
				if(editableRow != null)
					editableRow.BeginEdit();
				WriteValues(obj, row, mappings);
				WriteValues(obj, row, customFieldMappings);
				if(editableRow != null)
					editableRow.EndEdit();
			}
			finally {
				lockCount--;
			}
		}
		void WriteValues(PersistentObject obj, object row, MappingCollection mappings) {
			foreach(MappingBase mapping in mappings)
				SetRowValue(row, mapping.Member, ConvertToRowValue(mapping.GetValue(obj)));
		}
		protected void DeleteRow(PersistentObject obj) {
			object row = GetObjectRow(obj);
			if(row == null)
				return;
			objectRows.Remove(obj);
			lockCount++;
			try {
				currencyManager.List.Remove(row);
			}
			finally {
				lockCount--;
			}
		}
		#endregion
	}
	#endregion
	#region AppointmentDataManager
	public class AppointmentDataManager : DataManager {
		DateSavingType dateSaving = DateSavingType.LocalTime;
		public AppointmentDataManager(SchedulerStorage storage, AppointmentCollection appointments)
			: base(storage, appointments) {
		}
		/// <summary>
		/// With UniversalTime, the times are written to the data source in UTC and read back as
		/// local times.
		/// </summary>
		public DateSavingType DateSaving { get { return dateSaving; } set { dateSaving = value; } }
		protected override MappingInfoBase CreateMappingInfo() {
			return new AppointmentMappingInfo(this);
		}
		protected override MappingCollection CreateCustomMappingsCollection() {
			return new AppointmentCustomFieldMappingCollection(this);
		}
		protected override void ResetMappings() {
			base.ResetMappings();
			foreach(string name in AppointmentMapping.Names)
				Mappings.Add(new AppointmentMapping(name));
		}
		protected override PersistentObject CreateObject(int rowHandle) {
			return new Appointment();
		}
		/// <summary>
		/// An exception's row refers to its pattern by the pattern's recurrence info Id; the
		/// exception is handed to that pattern, and dropped when the pattern is not there.
		/// </summary>
		protected override void LoadCollectionItems(PersistentObjectCollection target) {
			ArrayList exceptions = new ArrayList();
			int count = RowCount;
			for(int i = 0; i < count; i++) {
				Appointment apt = (Appointment)LoadObject(i);
				if(apt == null)
					continue;
				if(apt.IsException)
					exceptions.Add(apt);
				else
					target.Add(apt);
			}
			MappingBase recurrenceInfoMapping = Mappings["RecurrenceInfo"];
			if(recurrenceInfoMapping == null)
				return;
			foreach(Appointment exception in exceptions) {
				Guid patternId = exception.ReadPatternId((string)GetObjectValue(exception, recurrenceInfoMapping.Member));
				foreach(Appointment apt in target)
					if(apt.Type == AppointmentType.Pattern && apt.RecurrenceInfo.Id == patternId)
						apt.RegisterException(exception);
			}
		}
		/// <summary>
		/// A removed pattern takes the rows of its exceptions with it.
		/// </summary>
		internal override void OnObjectRemoved(PersistentObject obj) {
			foreach(Appointment exception in ((Appointment)obj).GetExceptions())
				DeleteRow(exception);
			base.OnObjectRemoved(obj);
		}
		protected override void RaiseObjectChanged(PersistentObject obj) {
			Storage.RaiseAppointmentChanged(new PersistentObjectEventArgs(obj));
		}
		protected override object ConvertFromRowValue(object value) {
			if(value is DateTime && dateSaving == DateSavingType.UniversalTime)
				return DateTime.SpecifyKind((DateTime)value, DateTimeKind.Utc).ToLocalTime();
			return value;
		}
		protected override object ConvertToRowValue(object value) {
			if(value is DateTime && dateSaving == DateSavingType.UniversalTime)
				return ((DateTime)value).ToUniversalTime();
			return value;
		}
	}
	#endregion
}
