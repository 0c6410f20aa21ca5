using System;
using System.Collections;
using System.Drawing;
using System.Xml;
using DevExpress.XtraScheduler.Data;
using DevExpress.XtraScheduler.Native;
using DevExpress.Utils.Serializing.Helpers;

namespace DevExpress.XtraScheduler {
	#region Resource
	/// <summary>
	/// A resource that appointments can be assigned to by its Id. Resource.Empty stands for no
	/// resource; its Id is DBNull.Value, the value of an empty data field.
	/// </summary>
	public class Resource : PersistentObject {
		static readonly Resource empty = CreateEmpty();
		object id;
		string caption = string.Empty;
		Color color = Color.Empty;
		public static Resource Empty { get { return empty; } }
		static Resource CreateEmpty() {
			Resource result = new Resource();
			result.id = DBNull.Value;
			return result;
		}
		public object Id { get { return id; } set { id = value; } }
		public string Caption {
			get { return caption; }
			set {
				if(caption == value)
					return;
				caption = (value != null) ? value : string.Empty;
				OnContentChanged();
			}
		}
		public Color Color {
			get { return color; }
			set {
				if(color == value)
					return;
				color = value;
				OnContentChanged();
			}
		}
		protected override string GetXmlElementName() { return ResourceSR.XmlElementName; }
		protected override XmlNodeInfo[] CreateXmlNodeInfoList() {
			ArrayList list = new ArrayList();
			list.Add(new XmlNodeInfo(XmlNodeInfoType.Attribute, ResourceSR.Id, ObjectConverter.ObjectToString(Id)));
			if(Caption != string.Empty)
				list.Add(new XmlNodeInfo(XmlNodeInfoType.Attribute, ResourceSR.Caption, Caption));
			if(!Color.IsEmpty)
				list.Add(new XmlNodeInfo(XmlNodeInfoType.Attribute, ResourceSR.Color, Color.ToArgb()));
			return (XmlNodeInfo[])list.ToArray(typeof(XmlNodeInfo));
		}
		public override void FromXml(string value) {
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(value);
			XmlDeserializeHelper helper = new XmlDeserializeHelper(doc.DocumentElement.Attributes);
			BeginUpdate();
			try {
				Id = helper.DeserializeObject(ResourceSR.Id, typeof(object), Empty.Id);
				Caption = helper.DeserializeString(ResourceSR.Caption, string.Empty);
				int argb = helper.DeserializeInt(ResourceSR.Color, 0);
				Color = argb != 0 ? Color.FromArgb(argb) : Color.Empty;
			}
			finally {
				EndUpdate(false);
			}
		}
		public override object GetRow(SchedulerStorage storage) {
			if(storage == null)
				return null;
			return storage.Resources.DataManager.GetObjectRow(this);
		}
		public override object GetValue(SchedulerStorage storage, string columnName) {
			if(storage == null)
				return null;
			return storage.Resources.DataManager.GetObjectValue(this, columnName);
		}
		public override void SetValue(SchedulerStorage storage, string columnName, object val) {
			if(storage == null)
				return;
			storage.Resources.DataManager.SetObjectValue(this, columnName, val);
		}
	}
	#endregion
	#region ResourceStorage
	/// <summary>
	/// The resources of a scheduler storage, held by it or loaded from a data source through the
	/// resource mappings.
	/// </summary>
	public class ResourceStorage : PersistentObjectStorage {
		public ResourceStorage(SchedulerStorage storage) : base(storage) {
		}
		public new Resource this[int index] { get { return (Resource)base[index]; } }
		public new ResourceCollection Items { get { return (ResourceCollection)base.Items; } }
		public new ResourceMappingInfo Mappings { get { return (ResourceMappingInfo)base.Mappings; } }
		public int Add(Resource resource) {
			return Items.Add(resource);
		}
		protected override PersistentObjectCollection CreateCollection() {
			return new ResourceCollection();
		}
		protected override DataManager CreateDataManager() {
			return new ResourceDataManager(Storage, Items);
		}
	}
	#endregion
}
