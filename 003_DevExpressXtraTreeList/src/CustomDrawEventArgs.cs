/*
 * Event arguments for the tree list's custom draw events. Each carries the graphics cache, the
 * element's bounds and the appearance to paint with, plus the column, node, text or image indexes
 * of that element. TreeListPainter builds one before drawing each part, raises the matching event,
 * and skips its own drawing when the handler sets Handled. The painter reads the settable text and
 * image-index properties back afterwards, so a handler can change what the default drawing shows
 * without drawing anything itself.
 */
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
		/// <summary>
		/// Shortcut to the cache's Graphics, so a handler can draw without reaching into the cache.
		/// </summary>
		public Graphics Graphics { get { return cache.Graphics; } }
		public Rectangle Bounds { get { return bounds; } }
		/// <summary>
		/// For cells and images, and for indents drawn in row style, this is the row's or cell's
		/// own paint appearance, so a handler that edits it changes what the default drawing then
		/// uses.
		/// </summary>
		public AppearanceObject Appearance { get { return appearance; } }
		bool handled;
		/// <summary>
		/// False by default; the painter checks it right after raising the event.
		/// </summary>
		public bool Handled { get { return handled; } set { handled = value; } }
	}
	public class CustomDrawEmptyAreaEventArgs : CustomDrawEventArgs {
		public CustomDrawEmptyAreaEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance) : base(cache, bounds, appearance) { }
	}
	public class CustomDrawColumnHeaderEventArgs : CustomDrawEventArgs {
		/// <summary>
		/// Column is null for the blank headers painted over the indicator corner and past the last
		/// column.
		/// </summary>
		public CustomDrawColumnHeaderEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListColumn column) : base(cache, bounds, appearance) { this.column = column; }
		TreeListColumn column;
		public TreeListColumn Column { get { return column; } }
	}
	public class CustomDrawFooterCellEventArgs : CustomDrawColumnHeaderEventArgs {
		public CustomDrawFooterCellEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListColumn column, string text, SummaryItemType itemType) : base(cache, bounds, appearance, column) {
			Text = text;
			this.itemType = itemType;
		}
		string text;
		/// <summary>
		/// Starts as the summary text the painter computed; the painter draws whatever this holds
		/// after the handler returns.
		/// </summary>
		public string Text { get { return text; } set { text = value; } }
		SummaryItemType itemType;
		public SummaryItemType ItemType { get { return itemType; } }
	}
	public class CustomDrawRowFooterCellEventArgs : CustomDrawFooterCellEventArgs {
		/// <summary>
		/// Node is the parent whose child nodes the row footer summarises.
		/// </summary>
		public CustomDrawRowFooterCellEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListColumn column, string text, SummaryItemType itemType, TreeListNode node) : base(cache, bounds, appearance, column, text, itemType) { this.node = node; }
		TreeListNode node;
		public TreeListNode Node { get { return node; } }
	}
	public class CustomDrawNodeEventArgs : CustomDrawEventArgs {
		public CustomDrawNodeEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListNode node) : base(cache, bounds, appearance) { this.node = node; }
		TreeListNode node;
		public TreeListNode Node { get { return node; } }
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
		/// <summary>
		/// Expanded is taken from the node when the event is raised; the painter adds the vertical
		/// bar of the button only when it is false.
		/// </summary>
		public CustomDrawNodeButtonEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListNode node, bool expanded) : base(cache, bounds, appearance, node) { this.expanded = expanded; }
		bool expanded;
		public bool Expanded { get { return expanded; } }
	}
	public class CustomDrawNodePreviewEventArgs : CustomDrawNodeEventArgs {
		public CustomDrawNodePreviewEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListNode node, string previewText) : base(cache, bounds, appearance, node) { PreviewText = previewText; }
		string previewText;
		/// <summary>
		/// Replaced text is what the painter draws when the event is not handled.
		/// </summary>
		public string PreviewText { get { return previewText; } set { previewText = value; } }
	}
	public class CustomDrawNodeImagesEventArgs : CustomDrawNodeEventArgs {
		public CustomDrawNodeImagesEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListNode node, int selectImageIndex, int stateImageIndex) : base(cache, bounds, appearance, node) {
			// Indexes outside the image list, including negative ones, make the painter draw
			// nothing for that image.
			SelectImageIndex = selectImageIndex;
			StateImageIndex = stateImageIndex;
		}
		int selectImageIndex;
		public int SelectImageIndex { get { return selectImageIndex; } set { selectImageIndex = value; } }
		int stateImageIndex;
		public int StateImageIndex { get { return stateImageIndex; } set { stateImageIndex = value; } }
	}
	public class CustomDrawNodeCellEventArgs : CustomDrawNodeEventArgs {
		public CustomDrawNodeCellEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListNode node, TreeListColumn column, string cellText) : base(cache, bounds, appearance, node) {
			this.column = column;
			CellText = cellText;
		}
		TreeListColumn column;
		public TreeListColumn Column { get { return column; } }
		string cellText;
		/// <summary>
		/// Initialised with the editor's display text; the painter writes the final value back into
		/// the editor view info before painting.
		/// </summary>
		public string CellText { get { return cellText; } set { cellText = value; } }
	}
}
