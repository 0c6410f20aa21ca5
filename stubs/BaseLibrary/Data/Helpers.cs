// Stand-in for the base library's data helpers namespace: the scheduler's files import it and take
// nothing from it, so it holds only a marker that makes the namespace exist.
namespace DevExpress.Data.Helpers {
	internal class DataHelpersNamespace {
	}
}
