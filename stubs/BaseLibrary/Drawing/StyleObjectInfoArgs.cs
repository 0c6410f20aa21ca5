// Stand-in for the base library's drawing arguments: the info that a painter is handed for one
// styled element, and the graphics info that element captions are measured with.
namespace DevExpress.Utils.Drawing {
	public class StyleObjectInfoArgs {
	}
	public class GraphicsInfo {
	}
}
