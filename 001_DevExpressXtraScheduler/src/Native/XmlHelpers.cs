/*
 * Writes and reads the XML fragments of persistable objects. XmlNodeInfo describes one attribute
 * or nested element and its value. XmlFragmentBuilder turns a list of these into one element's
 * text, and XmlDeserializeHelper reads typed attribute values back, with a fallback default for
 * each. Through IXmlPersistable, a nested element's value writes its own XML.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using DevExpress.Utils.Serializing.Helpers;

namespace DevExpress.XtraScheduler.Native {
	#region IXmlPersistable
	public interface IXmlPersistable {
		string ToXml();
		void FromXml(string value);
	}
	#endregion
	#region XmlNodeInfo
	public enum XmlNodeInfoType { Attribute, Element }
	/// <summary>
	/// For an attribute, Value is converted to text when the fragment is built. For an element,
	/// Value must be an IXmlPersistable.
	/// </summary>
	public class XmlNodeInfo {
		XmlNodeInfoType type;
		string name;
		object value;
		public XmlNodeInfo(XmlNodeInfoType type, string name, object value) {
			this.type = type;
			this.name = name;
			this.value = value;
		}
		public XmlNodeInfoType Type { get { return type; } }
		public string Name { get { return name; } }
		public object Value { get { return value; } }
	}
	#endregion
	#region XmlFragmentBuilder
	/// <summary>
	/// Writes one element without an XML declaration. Attribute values are written in the
	/// invariant culture; an element's value is an IXmlPersistable whose own XML is written in
	/// place, under the element name that it writes itself.
	/// </summary>
	public class XmlFragmentBuilder {
		public string Build(string elementName, XmlNodeInfo[] nodes) {
			StringWriter result = new StringWriter(CultureInfo.InvariantCulture);
			// No WriteStartDocument call is made, so the output has no XML declaration.
			XmlTextWriter writer = new XmlTextWriter(result);
			writer.WriteStartElement(elementName);
			// All attributes go out in a first pass, because a writer must finish an element's
			// attributes before its content. The kinds may be mixed in any order in nodes.
			foreach(XmlNodeInfo node in nodes)
				if(node.Type == XmlNodeInfoType.Attribute)
					writer.WriteAttributeString(node.Name, Convert.ToString(node.Value, CultureInfo.InvariantCulture));
			foreach(XmlNodeInfo node in nodes)
				if(node.Type == XmlNodeInfoType.Element)
					writer.WriteRaw(((IXmlPersistable)node.Value).ToXml());
			writer.WriteEndElement();
			// Closing flushes the writer into the StringWriter, which ToString then reads.
			writer.Close();
			return result.ToString();
		}
	}
	#endregion
	#region XmlDeserializeHelper
	/// <summary>
	/// Each Deserialize method returns its default when the attribute is missing.
	/// </summary>
	public class XmlDeserializeHelper {
		XmlAttributeCollection attributes;
		public XmlDeserializeHelper(XmlAttributeCollection attributes) {
			this.attributes = attributes;
		}
		string GetValue(string name) {
			XmlAttribute attribute = attributes[name];
			return attribute != null ? attribute.Value : null;
		}
		public string DeserializeString(string name, string defaultValue) {
			string value = GetValue(name);
			return value != null ? value : defaultValue;
		}
		public int DeserializeInt(string name, int defaultValue) {
			string value = GetValue(name);
			// Only a missing attribute gives the default. A present but empty or non-numeric value
			// throws FormatException.
			return value != null ? Int32.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		}
		public bool DeserializeBool(string name, bool defaultValue) {
			string value = GetValue(name);
			// Boolean.Parse accepts "True" or "False" in any case, with no other spellings.
			return value != null ? Boolean.Parse(value) : defaultValue;
		}
		public DateTime DeserializeDateTime(string name, DateTime defaultValue) {
			string value = GetValue(name);
			return value != null ? DateTime.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		}
		public TimeSpan DeserializeTimeSpan(string name, TimeSpan defaultValue) {
			string value = GetValue(name);
			return value != null ? TimeSpan.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		}
		public object DeserializeObject(string name, Type type, object defaultValue) {
			string value = GetValue(name);
			return value != null ? ObjectConverter.StringToObject(value, type) : defaultValue;
		}
		/// <summary>
		/// Searches only the given list, not deeper, and skips nodes of any other kind. It returns
		/// the first matching element, or null if there is none.
		/// </summary>
		public static XmlNode FindElementNode(XmlNodeList nodes, string name) {
			foreach(XmlNode node in nodes)
				if(node.NodeType == XmlNodeType.Element && node.Name == name)
					return node;
			return null;
		}
	}
	#endregion
}
