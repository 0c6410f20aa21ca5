// Stand-in for the base library's XML layout serializer: it saves the [XtraSerializableProperty]
// properties of an object to a stream and restores them, a collection item by item through the
// object's XtraClear*, XtraFind*Item and XtraCreate*Item callbacks, and hands the saved
// LayoutVersion to an IXtraSerializable object instead of restoring it.
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using DevExpress.Utils.Serializing.Helpers;

namespace DevExpress.Utils.Serializing {
	public class XmlXtraSerializer {
		const string VersionName = "LayoutVersion";
		public virtual void SerializeObject(object obj, Stream stream, string appName) {
			IXtraSerializable serializable = obj as IXtraSerializable;
			if(serializable != null) serializable.OnStartSerializing();
			try {
				XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);
				writer.Formatting = Formatting.Indented;
				writer.WriteStartDocument();
				writer.WriteStartElement("XtraSerializer");
				writer.WriteAttributeString("application", appName);
				WriteProperties(writer, obj);
				writer.WriteEndElement();
				writer.WriteEndDocument();
				writer.Flush();
			}
			finally {
				if(serializable != null) serializable.OnEndSerializing();
			}
		}
		/// <summary>
		/// Nothing is restored when the object refuses the saved version in OnStartDeserializing.
		/// </summary>
		public virtual void DeserializeObject(object obj, Stream stream, string appName) {
			XmlDocument document = new XmlDocument();
			document.Load(stream);
			XtraPropertyInfoCollection properties = ReadProperties(document.DocumentElement);
			XtraPropertyInfo version = properties[VersionName];
			string restoredVersion = version == null ? string.Empty : Convert.ToString(version.Value);
			IXtraSerializable serializable = obj as IXtraSerializable;
			if(serializable != null) {
				LayoutAllowEventArgs e = new LayoutAllowEventArgs(restoredVersion);
				serializable.OnStartDeserializing(e);
				if(!e.Allow) return;
			}
			try {
				RestoreProperties(obj, properties);
			}
			finally {
				if(serializable != null) serializable.OnEndDeserializing(restoredVersion);
			}
		}
		static ArrayList GetProperties(object obj) {
			ArrayList result = new ArrayList();
			foreach(PropertyInfo property in obj.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
				if(property.GetIndexParameters().Length == 0 && GetAttribute(property) != null) result.Add(property);
			return result;
		}
		static XtraSerializablePropertyAttribute GetAttribute(PropertyInfo property) {
			return (XtraSerializablePropertyAttribute)Attribute.GetCustomAttribute(property, typeof(XtraSerializablePropertyAttribute), true);
		}
		void WriteProperties(XmlWriter writer, object obj) {
			foreach(PropertyInfo property in GetProperties(obj)) {
				object value = property.GetValue(obj, null);
				if(value == null) continue;
				writer.WriteStartElement("property");
				writer.WriteAttributeString("name", property.Name);
				switch(GetAttribute(property).Visibility) {
					case XtraSerializationVisibility.Content:
						WriteProperties(writer, value);
						break;
					case XtraSerializationVisibility.Collection:
						int index = 0;
						foreach(object item in (IEnumerable)value) {
							writer.WriteStartElement("property");
							writer.WriteAttributeString("name", "Item" + (++index));
							WriteProperties(writer, item);
							writer.WriteEndElement();
						}
						break;
					default:
						if(property.PropertyType == typeof(object)) writer.WriteAttributeString("type", value.GetType().AssemblyQualifiedName);
						writer.WriteString(TypeDescriptor.GetConverter(value).ConvertToInvariantString(value));
						break;
				}
				writer.WriteEndElement();
			}
		}
		/// <summary>
		/// An element without child elements holds a value: a string, or an object of its type
		/// attribute.
		/// </summary>
		static XtraPropertyInfoCollection ReadProperties(XmlElement parent) {
			XtraPropertyInfoCollection properties = new XtraPropertyInfoCollection();
			foreach(XmlNode node in parent.ChildNodes) {
				XmlElement element = node as XmlElement;
				if(element == null) continue;
				object value = null;
				if(element.SelectSingleNode("*") == null) {
					value = element.InnerText;
					string type = element.GetAttribute("type");
					if(type != string.Empty) value = TypeDescriptor.GetConverter(Type.GetType(type, true)).ConvertFromInvariantString(element.InnerText);
				}
				XtraPropertyInfo info = new XtraPropertyInfo(element.GetAttribute("name"), value);
				foreach(XtraPropertyInfo child in ReadProperties(element)) info.ChildProperties.Add(child);
				properties.Add(info);
			}
			return properties;
		}
		void RestoreProperties(object obj, XtraPropertyInfoCollection properties) {
			ArrayList objProperties = GetProperties(obj);
			foreach(XtraPropertyInfo info in properties) {
				if(info.Name == VersionName) continue;
				foreach(PropertyInfo property in objProperties) {
					if(property.Name != info.Name) continue;
					switch(GetAttribute(property).Visibility) {
						case XtraSerializationVisibility.Content:
							RestoreProperties(property.GetValue(obj, null), info.ChildProperties);
							break;
						case XtraSerializationVisibility.Collection:
							RestoreCollection(obj, info);
							break;
						default:
							if(!property.CanWrite) break;
							object value = info.Value;
							if(value is string && property.PropertyType != typeof(object))
								value = TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString((string)value);
							property.SetValue(obj, value, null);
							break;
					}
					break;
				}
			}
		}
		/// <summary>
		/// A saved item that the owner cannot find is created; one it neither finds nor creates is
		/// skipped.
		/// </summary>
		void RestoreCollection(object owner, XtraPropertyInfo collection) {
			CallBack(owner, "XtraClear" + collection.Name, collection);
			foreach(XtraPropertyInfo item in collection.ChildProperties) {
				object target = CallBack(owner, "XtraFind" + collection.Name + "Item", item);
				if(target == null) target = CallBack(owner, "XtraCreate" + collection.Name + "Item", item);
				if(target != null) RestoreProperties(target, item.ChildProperties);
			}
		}
		static object CallBack(object owner, string name, XtraPropertyInfo item) {
			MethodInfo method = owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(method == null) return null;
			return method.Invoke(owner, new object[] { new XtraItemEventArgs(item) });
		}
	}
}
