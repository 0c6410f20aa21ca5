// Stand-in for the base library's design-time type converters: an object converter that shows
// the object's properties in a property grid, and a collection converter.
using System.ComponentModel;

namespace DevExpress.Utils.Design {
	public class UniversalTypeConverterEx : ExpandableObjectConverter {
	}
	public class UniversalCollectionTypeConverter : CollectionConverter {
	}
}
