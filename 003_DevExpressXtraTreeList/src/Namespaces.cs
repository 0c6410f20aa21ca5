// Namespaces of this part that the files import and take no type from yet.
namespace DevExpress.XtraTreeList.Registrator { internal class NamespaceMarker { } }
namespace DevExpress.XtraTreeList.Rows { internal class NamespaceMarker { } }
namespace DevExpress.XtraTreeList.StyleFormatConditions { internal class NamespaceMarker { } }
namespace DevExpress.XtraTreeList.Popup { internal class NamespaceMarker { } }
namespace DevExpress.XtraTreeList.Events { internal class NamespaceMarker { } }
namespace DevExpress.XtraTreeList.Helpers { internal class NamespaceMarker { } }
namespace DevExpress.XtraTreeList.Drawing { internal class NamespaceMarker { } }
