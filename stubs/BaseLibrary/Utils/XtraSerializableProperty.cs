// Stand-in for the base library's layout-serialization attribute: it marks the properties
// that a layout serializer saves and restores.
using System;

namespace DevExpress.Utils.Serializing {
	public enum XtraSerializationVisibility { Hidden, Visible, Content, Collection, Reference, SimpleCollection, NameCollection }
	[Flags]
	public enum XtraSerializationFlags { None = 0, DefaultValue = 1, Cached = 2 }

	[AttributeUsage(AttributeTargets.Property)]
	public class XtraSerializablePropertyAttribute : Attribute {
		XtraSerializationVisibility visibility;
		XtraSerializationFlags flags;
		public XtraSerializablePropertyAttribute() : this(XtraSerializationVisibility.Visible) { }
		public XtraSerializablePropertyAttribute(XtraSerializationVisibility visibility) : this(visibility, XtraSerializationFlags.None) { }
		public XtraSerializablePropertyAttribute(XtraSerializationVisibility visibility, XtraSerializationFlags flags) {
			this.visibility = visibility;
			this.flags = flags;
		}
		/// <summary>The collection form: the property's items are saved and restored one by one.</summary>
		public XtraSerializablePropertyAttribute(bool collection, bool addNewItems, bool removeOldItems)
			: this(collection ? XtraSerializationVisibility.Collection : XtraSerializationVisibility.Visible) { }
		public XtraSerializationVisibility Visibility { get { return visibility; } }
		public XtraSerializationFlags Flags { get { return flags; } }
	}
}
