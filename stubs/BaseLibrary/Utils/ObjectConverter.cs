// Stand-in for the base library's object converter: it writes a value as a string that keeps
// the value's type, so that a value of any type with a type converter can be read back as it was.
using System;
using System.ComponentModel;

namespace DevExpress.Utils.Serializing.Helpers {
	public class ObjectConverter {
		const char TypeMark = '~';
		/// <summary>
		/// A string stays as it is; any other value is written as ~TypeName~Value.
		/// </summary>
		public static string ObjectToString(object value) {
			if(value == null) return string.Empty;
			if(value is string) return (string)value;
			Type type = value.GetType();
			string typeName = type.Assembly == typeof(object).Assembly ? type.FullName : type.AssemblyQualifiedName;
			return TypeMark + typeName + TypeMark + TypeDescriptor.GetConverter(type).ConvertToInvariantString(value);
		}
		/// <summary>
		/// Reads a string written by ObjectToString; any other string is converted to the given type.
		/// </summary>
		public static object StringToObject(string value, Type type) {
			int typeEnd = value.Length > 0 && value[0] == TypeMark ? value.IndexOf(TypeMark, 1) : -1;
			if(typeEnd > 0) {
				Type valueType = Type.GetType(value.Substring(1, typeEnd - 1), false);
				if(valueType != null) {
					type = valueType;
					value = value.Substring(typeEnd + 1);
				}
			}
			if(type == typeof(object) || type == typeof(string)) return value;
			return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(value);
		}
	}
}
