using System;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.XtraScheduler {
	#region Resource
	/// <summary>
	/// A resource that appointments can be assigned to by its Id. Resource.Empty stands for no
	/// resource; its Id is DBNull.Value, the value of an empty data field.
	/// </summary>
	public class Resource : PersistentObject {
		static readonly Resource empty = CreateEmpty();
		object id;
		public static Resource Empty { get { return empty; } }
		static Resource CreateEmpty() {
			Resource result = new Resource();
			result.id = DBNull.Value;
			return result;
		}
		public object Id { get { return id; } set { id = value; } }
		protected override string GetXmlElementName() { return ResourceSR.XmlElementName; }
		protected override XmlNodeInfo[] CreateXmlNodeInfoList() { throw new NotImplementedException(); }
		public override void FromXml(string value) { throw new NotImplementedException(); }
		public override object GetRow(SchedulerStorage storage) { throw new NotImplementedException(); }
		public override object GetValue(SchedulerStorage storage, string columnName) { throw new NotImplementedException(); }
		public override void SetValue(SchedulerStorage storage, string columnName, object val) { throw new NotImplementedException(); }
	}
	#endregion
}
