// Stand-in for the base library's layout-serialization attribute: it marks the properties
// that a layout serializer saves and restores.
using System;

namespace DevExpress.Utils.Serializing {
	public enum XtraSerializationVisibility { Visible, Content, Collection }
	[Flags]
	public enum XtraSerializationFlags { None = 0, DefaultValue = 1 }

	[AttributeUsage(AttributeTargets.Property)]
	public class XtraSerializablePropertyAttribute : Attribute {
		XtraSerializationVisibility visibility;
		public XtraSerializablePropertyAttribute() : this(XtraSerializationVisibility.Visible, XtraSerializationFlags.None) { }
		public XtraSerializablePropertyAttribute(XtraSerializationVisibility visibility, XtraSerializationFlags flags) { this.visibility = visibility; }
		/// <summary>The collection form: the property's items are saved and restored one by one.</summary>
		public XtraSerializablePropertyAttribute(bool collection, bool addNewItems, bool removeOldItems)
			: this(collection ? XtraSerializationVisibility.Collection : XtraSerializationVisibility.Visible, XtraSerializationFlags.None) { }
		public XtraSerializationVisibility Visibility { get { return visibility; } }
	}
}
