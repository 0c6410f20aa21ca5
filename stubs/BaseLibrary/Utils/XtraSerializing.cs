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
		public XtraItemEventArgs(XtraPropertyInfo item) { Item = item; }
		public XtraPropertyInfo Item { get; private set; }
	}
}

namespace DevExpress.Utils.Serializing.Helpers {
	public class XtraPropertyInfo {
		XtraPropertyInfoCollection childProperties = new XtraPropertyInfoCollection();
		public XtraPropertyInfo(string name, object value) {
			Name = name;
			Value = value;
		}
		public string Name { get; private set; }
		public object Value { get; set; }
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
