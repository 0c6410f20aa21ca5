// Stand-in for the base library's layout serializing types: the interface of an object whose
// layout is saved, and the saved properties that a collection's callbacks are handed.
using System;
using System.Collections;

namespace DevExpress.Utils.Serializing {
	using DevExpress.Utils.Serializing.Helpers;

	public interface IXtraSerializable {
		void OnStartSerializing();
		void OnEndSerializing();
		/// <summary>Gets the saved layout's version; a cleared Allow stops the restoring.</summary>
		void OnStartDeserializing(LayoutAllowEventArgs e);
		void OnEndDeserializing(string restoredVersion);
	}

	public class XtraItemEventArgs : EventArgs {
		XtraPropertyInfo item;
		public XtraItemEventArgs(XtraPropertyInfo item) { this.item = item; }
		public XtraPropertyInfo Item { get { return item; } }
	}
}

namespace DevExpress.Utils.Serializing.Helpers {
	public class XtraPropertyInfo {
		XtraPropertyInfoCollection childProperties = new XtraPropertyInfoCollection();
		string name;
		object value;
		public XtraPropertyInfo(string name, object value) {
			this.name = name;
			Value = value;
		}
		public string Name { get { return name; } }
		public object Value { get { return value; } set { this.value = value; } }
		public XtraPropertyInfoCollection ChildProperties { get { return childProperties; } }
	}

	public class XtraPropertyInfoCollection : CollectionBase {
		public XtraPropertyInfo this[string name] {
			get {
				foreach(XtraPropertyInfo info in InnerList)
					if(info.Name == name) return info;
				return null;
			}
		}
		public void Add(XtraPropertyInfo info) { InnerList.Add(info); }
	}
}
