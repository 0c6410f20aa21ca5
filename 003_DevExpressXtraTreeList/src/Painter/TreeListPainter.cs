using System;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList.Painter {
	public class PaintLink {
		TreeList treeList;
		public PaintLink(TreeList treeList) { this.treeList = treeList; }
		public TreeList TreeList { get { return treeList; } }
	}

	/// <summary>
	/// Draws a tree list from its view info; the drawing is not done yet (NotImplementedException).
	/// </summary>
	public class TreeListPainter : IDisposable {
		ImageList nodeDragImages = new ImageList();
		public PaintLink PaintLink { get; set; }
		public ImageList NodeDragImages { get { return nodeDragImages; } }
		public virtual void DrawColumn(GraphicsCache cache, ColumnInfo ci) { throw new NotImplementedException(); }
		public virtual void Dispose() { nodeDragImages.Dispose(); }
	}
}
