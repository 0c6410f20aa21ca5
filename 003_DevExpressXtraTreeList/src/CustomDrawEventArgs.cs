using System;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList {
	/// <summary>
	/// A handler that draws the element itself sets Handled, and the default drawing is skipped.
	/// </summary>
	public class CustomDrawEventArgs : EventArgs {
		GraphicsCache cache;
		Rectangle bounds;
		AppearanceObject appearance;
		public CustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance) {
			this.cache = cache;
			this.bounds = bounds;
			this.appearance = appearance;
		}
		public GraphicsCache Cache { get { return cache; } }
		public Graphics Graphics { get { return cache.Graphics; } }
		public Rectangle Bounds { get { return bounds; } }
		public AppearanceObject Appearance { get { return appearance; } }
		public bool Handled { get; set; }
	}
	public class CustomDrawEmptyAreaEventArgs : CustomDrawEventArgs {
		public CustomDrawEmptyAreaEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance) : base(cache, bounds, appearance) { }
	}
	public class CustomDrawColumnHeaderEventArgs : CustomDrawEventArgs {
		public CustomDrawColumnHeaderEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListColumn column) : base(cache, bounds, appearance) { Column = column; }
		public TreeListColumn Column { get; private set; }
	}
	public class CustomDrawFooterCellEventArgs : CustomDrawColumnHeaderEventArgs {
		public CustomDrawFooterCellEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListColumn column, string text, SummaryItemType itemType) : base(cache, bounds, appearance, column) {
			Text = text;
			ItemType = itemType;
		}
		public string Text { get; set; }
		public SummaryItemType ItemType { get; private set; }
	}
	public class CustomDrawRowFooterCellEventArgs : CustomDrawFooterCellEventArgs {
		public CustomDrawRowFooterCellEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListColumn column, string text, SummaryItemType itemType, TreeListNode node) : base(cache, bounds, appearance, column, text, itemType) { Node = node; }
		public TreeListNode Node { get; private set; }
	}
	public class CustomDrawNodeEventArgs : CustomDrawEventArgs {
		public CustomDrawNodeEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListNode node) : base(cache, bounds, appearance) { Node = node; }
		public TreeListNode Node { get; private set; }
	}
	public class CustomDrawRowFooterEventArgs : CustomDrawNodeEventArgs {
		public CustomDrawRowFooterEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListNode node) : base(cache, bounds, appearance, node) { }
	}
	public class CustomDrawNodeIndentEventArgs : CustomDrawNodeEventArgs {
		public CustomDrawNodeIndentEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListNode node) : base(cache, bounds, appearance, node) { }
	}
	public class CustomDrawNodeIndicatorEventArgs : CustomDrawNodeEventArgs {
		public CustomDrawNodeIndicatorEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListNode node) : base(cache, bounds, appearance, node) { }
	}
	public class CustomDrawNodeButtonEventArgs : CustomDrawNodeEventArgs {
		public CustomDrawNodeButtonEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListNode node, bool expanded) : base(cache, bounds, appearance, node) { Expanded = expanded; }
		public bool Expanded { get; private set; }
	}
	public class CustomDrawNodePreviewEventArgs : CustomDrawNodeEventArgs {
		public CustomDrawNodePreviewEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListNode node, string previewText) : base(cache, bounds, appearance, node) { PreviewText = previewText; }
		public string PreviewText { get; set; }
	}
	public class CustomDrawNodeImagesEventArgs : CustomDrawNodeEventArgs {
		public CustomDrawNodeImagesEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListNode node, int selectImageIndex, int stateImageIndex) : base(cache, bounds, appearance, node) {
			SelectImageIndex = selectImageIndex;
			StateImageIndex = stateImageIndex;
		}
		public int SelectImageIndex { get; set; }
		public int StateImageIndex { get; set; }
	}
	public class CustomDrawNodeCellEventArgs : CustomDrawNodeEventArgs {
		public CustomDrawNodeCellEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListNode node, TreeListColumn column, string cellText) : base(cache, bounds, appearance, node) {
			Column = column;
			CellText = cellText;
		}
		public TreeListColumn Column { get; private set; }
		public string CellText { get; set; }
	}
}
