using System;
using System.Collections;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.XtraScheduler {
	public enum PersistentObjectState { Created, Changed, Deleted, ChildDeleted }
	#region PersistentObject
	/// <summary>
	/// Base of the objects that a storage keeps. A content change is reported through StateChanged
	/// as Changed; between BeginUpdate and EndUpdate it is held back, and the outermost EndUpdate
	/// reports it once.
	/// </summary>
	public abstract class PersistentObject {
		int updateCount;
		int rowHandle = -1;
		CustomFieldCollection customFields;
		PersistentObjectStateChangedEventHandler onStateChanged;
		protected PersistentObject() {
			customFields = new CustomFieldCollection(this);
		}
		public CustomFieldCollection CustomFields { get { return customFields; } }
		protected internal int RowHandle { get { return rowHandle; } set { rowHandle = value; } }
		public bool IsUpdateLocked { get { return updateCount > 0; } }
		public event PersistentObjectStateChangedEventHandler StateChanged {
			add { onStateChanged += value; }
			remove { onStateChanged -= value; }
		}
		public virtual void BeginUpdate() {
			updateCount++;
		}
		public virtual void EndUpdate() {
			EndUpdate(true);
		}
		public void EndUpdate(bool fireOnContentChanged) {
			if(!IsUpdateLocked)
				return;
			updateCount--;
			if(!IsUpdateLocked)
				OnEndUpdate(fireOnContentChanged);
		}
		protected internal virtual void OnEndUpdate(bool fireOnContentChanged) {
			if(fireOnContentChanged)
				OnContentChanged();
		}
		protected internal virtual void OnContentChanged() {
			if(!IsUpdateLocked)
				RaiseStateChanged(this, PersistentObjectState.Changed);
		}
		/// <summary>
		/// Reports a change of this object or, for a pattern, of one of its exceptions.
		/// </summary>
		protected internal void RaiseStateChanged(PersistentObject obj, PersistentObjectState state) {
			if(onStateChanged != null)
				onStateChanged(this, new PersistentObjectStateChangedEventArgs(obj, state));
		}
		public virtual void Delete() {
			RaiseStateChanged(this, PersistentObjectState.Deleted);
		}
		protected abstract string GetXmlElementName();
		protected abstract XmlNodeInfo[] CreateXmlNodeInfoList();
		public virtual string ToXml() {
			return new XmlFragmentBuilder().Build(GetXmlElementName(), CreateXmlNodeInfoList());
		}
		public abstract void FromXml(string value);
		public abstract object GetRow(SchedulerStorage storage);
		public abstract object GetValue(SchedulerStorage storage, string columnName);
		public abstract void SetValue(SchedulerStorage storage, string columnName, object val);
	}
	#endregion
	#region CustomField
	public class CustomField {
		string name;
		object value;
		public CustomField(string name, object value) {
			this.name = name;
			this.value = value;
		}
		public string Name { get { return name; } }
		public object Value { get { return value; } set { this.value = value; } }
	}
	#endregion
	#region CustomFieldCollection
	/// <summary>
	/// The values of the custom fields by name; setting a value by a new name adds the field.
	/// Setting a value is a change of the object that owns the fields.
	/// </summary>
	public class CustomFieldCollection : CollectionBase {
		PersistentObject owner;
		public CustomFieldCollection(PersistentObject owner) {
			this.owner = owner;
		}
		public object this[string name] {
			get {
				CustomField field = FindField(name);
				return field != null ? field.Value : null;
			}
			set {
				CustomField field = FindField(name);
				if(field != null && object.Equals(field.Value, value))
					return;
				if(field != null)
					field.Value = value;
				else
					List.Add(new CustomField(name, value));
				owner.OnContentChanged();
			}
		}
		public CustomField GetFieldByIndex(int index) {
			return (CustomField)List[index];
		}
		CustomField FindField(string name) {
			foreach(CustomField field in List)
				if(field.Name == name)
					return field;
			return null;
		}
		public void CopyTo(CustomFieldCollection target) {
			foreach(CustomField field in List)
				target[field.Name] = field.Value;
		}
	}
	#endregion
}
