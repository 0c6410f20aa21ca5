// Stand-in for base-library namespaces that the scheduler's and tree list's files import but
// take no type from: each holds only a marker so that the namespace exists.
namespace DevExpress.Accessibility { internal class NamespaceMarker { } }
namespace DevExpress.Skins { internal class NamespaceMarker { } }
namespace DevExpress.Services { internal class NamespaceMarker { } }
namespace DevExpress.Services.Implementation { internal class NamespaceMarker { } }
namespace DevExpress.Utils.Venus { internal class NamespaceMarker { } }
namespace DevExpress.Utils.Internal { internal class NamespaceMarker { } }
namespace DevExpress.LookAndFeel.Helpers { internal class NamespaceMarker { } }
namespace DevExpress.XtraEditors.Registrator { internal class NamespaceMarker { } }
namespace DevExpress.XtraPrinting.Drawing { internal class NamespaceMarker { } }
namespace DevExpress.Data.Helpers { internal class NamespaceMarker { } }
