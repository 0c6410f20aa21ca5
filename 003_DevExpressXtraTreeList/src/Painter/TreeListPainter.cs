/*
 * Paints the whole tree list onto a GraphicsCache from the layout held in its view info. Draw
 * fixes the order: the border, BeyondScrollSquare when it is not empty, every row with its
 * indicator and row footers, the drop mark for a dragged node, the empty area below the last row,
 * and then the column headers and the summary footer. Data parts are clipped to the client area
 * minus the indicator column, and each clip change is undone after the part is drawn. Editor
 * painters for cells are created on first use and cached for each repository item. PaintLink must
 * be set before drawing, because every lookup of the tree list goes through it.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Internal;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList.Painter {
	/// <summary>
	/// Holds the tree list that a painter works for; TreeListPainter reaches the control only
	/// through this.
	/// </summary>
	public class PaintLink {
		TreeList treeList;
		public PaintLink(TreeList treeList) { this.treeList = treeList; }
		public TreeList TreeList { get { return treeList; } }
	}

	/// <summary>
	/// Draws a tree list from its view info with the paint appearances: the border, the column
	/// headers, the rows with indicator, tree lines, buttons, images, cells and preview, the group
	/// footers, the empty area and the summary footer. Each part is offered to its CustomDraw
	/// event first, and a handler that sets Handled draws it instead.
	/// </summary>
	public class TreeListPainter : IDisposable {
		ImageList nodeDragImages = new ImageList();
		/// <summary>
		/// Maps each RepositoryItem to the BaseEditPainter created for it; GetEditPainter fills it.
		/// </summary>
		Hashtable editPainters = new Hashtable();
		public TreeListPainter() {
			nodeDragImages.ColorDepth = ColorDepth.Depth32Bit;
			nodeDragImages.Images.Add(CreateNodeDragImage(false));
			// Added in this order, so index 0 is the move arrow and index 1 the copy arrow;
			// Handler.DragImageIndex selects between them in Draw.
			nodeDragImages.Images.Add(CreateNodeDragImage(true));
		}
		/// <summary>
		/// Placeholder arrows that point at the row a dragged node drops under: a move, and a copy
		/// with a plus beside the arrow.
		/// </summary>
		static Bitmap CreateNodeDragImage(bool copy) {
			Bitmap image = new Bitmap(16, 16);
			using(Graphics g = Graphics.FromImage(image)) {
				g.FillPolygon(Brushes.Black, new Point[] { new Point(0, 7), new Point(7, 7), new Point(7, 3), new Point(14, 9), new Point(7, 15), new Point(7, 11), new Point(0, 11) });
				if(copy) {
					g.FillRectangle(Brushes.Black, 0, 2, 5, 1);
					g.FillRectangle(Brushes.Black, 2, 0, 1, 5);
				}
			}
			return image;
		}
		/// <summary>
		/// Null until assigned; TreeList and ViewInfo below dereference it.
		/// </summary>
		PaintLink paintLink;
		public PaintLink PaintLink { get { return paintLink; } set { paintLink = value; } }
		public ImageList NodeDragImages { get { return nodeDragImages; } }
		TreeList TreeList { get { return PaintLink.TreeList; } }
		TreeListViewInfo ViewInfo { get { return TreeList.ViewInfo; } }
		public virtual void Draw(GraphicsCache cache) {
			TreeListViewInfo vi = ViewInfo;
			DrawBorder(cache, vi.ViewRects.Window);
			if(!vi.ViewRects.BeyondScrollSquare.IsEmpty) cache.FillRectangle(SystemColors.Control, vi.ViewRects.BeyondScrollSquare);
			Rectangle rows = vi.ViewRects.Rows;
			// Tracks the bottom of the last row drawn. It stays at the top of the rows area when
			// there are no rows, so the empty area then covers the whole rows rectangle.
			int bottom = rows.Top;
			foreach(RowInfo ri in vi.RowsInfo.Rows) {
				DrawRow(cache, ri);
				bottom = ri.Bounds.Top + ri.TotalHeight;
			}
			// No mark is drawn when no row is found for the drop node.
			RowInfo dropRow = vi.RowsInfo[TreeList.Handler.DropNode];
			// The mark sits just right of the indicator column and is as tall as the row's data
			// part.
			if(dropRow != null) DrawImage(cache, nodeDragImages, TreeList.Handler.DragImageIndex, new Rectangle(vi.ViewRects.Rows.Left + vi.ViewRects.IndicatorWidth, dropRow.Bounds.Top, nodeDragImages.ImageSize.Width, dropRow.DataBounds.Height));
			// Math.Min keeps the empty rectangle from starting below the rows area when the last
			// row overflows it; DrawEmptyArea then skips a zero or negative height.
			DrawEmptyArea(cache, Rectangle.FromLTRB(rows.Left, Math.Min(bottom, rows.Bottom), rows.Right, rows.Bottom));
			// The column panel and the footer are drawn only when the view info gives them some
			// height.
			if(vi.ViewRects.ColumnPanel.Height > 0) DrawColumnPanel(cache);
			if(vi.ViewRects.Footer.Height > 0) DrawFooter(cache);
		}
		protected virtual void DrawBorder(GraphicsCache cache, Rectangle window) {
			BorderStyles style = TreeList.BorderStyle;
			if(style == BorderStyles.NoBorder) return;
			if(style == BorderStyles.Style3D) ControlPaint.DrawBorder3D(cache.Graphics, window, Border3DStyle.Sunken);
			else ControlPaint.DrawBorder(cache.Graphics, window, SystemColors.ControlDark, ButtonBorderStyle.Solid);
		}
		/// <summary>
		/// Headers, indicators and footer cells are raised, or sunken when pressed, in the 3D
		/// styles of the look-and-feel, and edged with a line in the flat ones.
		/// </summary>
		protected virtual void DrawElementBorder(GraphicsCache cache, Rectangle bounds, bool pressed) {
			LookAndFeelStyle style = TreeList.ElementsLookAndFeel.Style;
			if(style == LookAndFeelStyle.Flat || style == LookAndFeelStyle.UltraFlat) {
				Pen pen = cache.GetPen(pressed ? SystemColors.ControlDarkDark : SystemColors.ControlDark);
				cache.Graphics.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
				cache.Graphics.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
			}
			else ControlPaint.DrawBorder3D(cache.Graphics, bounds, pressed ? Border3DStyle.SunkenOuter : Border3DStyle.RaisedInner);
		}
		/// <summary>
		/// The client area less the indicator column; header, row and footer contents are clipped
		/// to it, so they never paint over the indicators.
		/// </summary>
		Rectangle DataClip {
			get {
				Rectangle client = ViewInfo.ViewRects.Client;
				return Rectangle.FromLTRB(client.Left + ViewInfo.ViewRects.IndicatorWidth, client.Top, client.Right, client.Bottom);
			}
		}
		#region Column headers
		protected virtual void DrawColumnPanel(GraphicsCache cache) {
			TreeListViewInfo vi = ViewInfo;
			Rectangle panel = vi.ViewRects.ColumnPanel;
			// A blank header with no column fills the corner above the indicator column, and is
			// drawn before clipping.
			DrawHeader(cache, new ColumnInfo(null), Rectangle.FromLTRB(panel.Left, panel.Top, panel.Left + vi.ViewRects.IndicatorWidth, panel.Bottom));
			Region clip = cache.Graphics.Clip;
			// The old clip is kept and restored after the headers, because SetClip with Intersect
			// narrows it.
			cache.Graphics.SetClip(Rectangle.Intersect(panel, DataClip), CombineMode.Intersect);
			int right = panel.Left + vi.ViewRects.IndicatorWidth;
			foreach(ColumnInfo ci in vi.ColumnsInfo.Columns) {
				DrawColumn(cache, ci);
				right = ci.Bounds.Right;
			}
			// Another blank header fills any space to the right of the last column.
			if(right < panel.Right) DrawHeader(cache, new ColumnInfo(null), Rectangle.FromLTRB(right, panel.Top, panel.Right, panel.Bottom));
			cache.Graphics.Clip = clip;
		}
		public virtual void DrawColumn(GraphicsCache cache, ColumnInfo ci) { DrawHeader(cache, ci, ci.Bounds); }
		/// <summary>
		/// A header raised, or sunken while pressed, lighter under the mouse, with its caption and
		/// the sort glyph of a sorted column.
		/// </summary>
		void DrawHeader(GraphicsCache cache, ColumnInfo ci, Rectangle bounds) {
			// Zero or negative sizes, such as a corner with no indicator column, draw nothing and
			// raise no event.
			if(bounds.Width <= 0 || bounds.Height <= 0) return;
			AppearanceObject appearance = new AppearanceObject(ViewInfo.PaintAppearance.HeaderPanel);
			CustomDrawColumnHeaderEventArgs e = new CustomDrawColumnHeaderEventArgs(cache, bounds, appearance, ci.Column);
			TreeList.RaiseCustomDrawColumnHeader(e);
			if(e.Handled) return;
			cache.FillRectangle(ci.MouseOver ? ControlPaint.Light(appearance.GetBackColor()) : appearance.GetBackColor(), bounds);
			DrawElementBorder(cache, bounds, ci.Pressed);
			// Blank headers stop after the background and border.
			if(ci.Column == null) return;
			Rectangle caption = Rectangle.Inflate(bounds, -4, 0);
			// Only captions wider than 16 get the glyph. Example: a 100-wide header gives a
			// 92-wide caption, cut to 80, and the 8×6 glyph starts 2 pixels after the caption's
			// right edge, 86 pixels from the header's left.
			if(ci.Column.SortOrder != SortOrder.None && caption.Width > 16) {
				caption.Width -= 12;
				DrawSortGlyph(cache, new Rectangle(caption.Right + 2, bounds.Top + (bounds.Height - 6) / 2, 8, 6), ci.Column.SortOrder == SortOrder.Ascending);
			}
			// While pressed, the caption shifts one pixel right and down, together with the sunken
			// border.
			if(ci.Pressed) caption.Offset(1, 1);
			appearance.DrawString(cache, ci.Column.Caption, caption);
		}
		void DrawSortGlyph(GraphicsCache cache, Rectangle r, bool ascending) {
			// Ascending draws a triangle with its apex at the top; descending flips it.
			Point[] points = ascending ? new Point[] { new Point(r.Left, r.Bottom), new Point(r.Right, r.Bottom), new Point(r.Left + r.Width / 2, r.Top) }
				: new Point[] { new Point(r.Left, r.Top), new Point(r.Right, r.Top), new Point(r.Left + r.Width / 2, r.Bottom) };
			cache.Graphics.FillPolygon(cache.GetSolidBrush(SystemColors.ControlDark), points);
		}
		#endregion
		#region Rows
		protected virtual void DrawRow(GraphicsCache cache, RowInfo ri) {
			TreeListViewInfo vi = ViewInfo;
			// The indicator, and the indicator cells beside row footers, are drawn before
			// clipping, because DataClip leaves out the indicator column.
			DrawIndicator(cache, ri);
			foreach(RowFooterInfo footer in ri.RowFooters) {
				Rectangle indicator = new Rectangle(ri.IndicatorInfo.Bounds.Left, footer.Bounds.Top, ri.IndicatorInfo.Bounds.Width, footer.Bounds.Height);
				cache.FillRectangle(vi.PaintAppearance.HeaderPanel.GetBackColor(), indicator);
				DrawElementBorder(cache, indicator, false);
			}
			Region clip = cache.Graphics.Clip;
			cache.Graphics.SetClip(Rectangle.Intersect(vi.ViewRects.Rows, DataClip), CombineMode.Intersect);
			AppearanceObject empty = vi.PaintAppearance.GetAppearance(AppearanceName.Empty);
			// Fills the part of the row to the right of its data bounds with the Empty appearance.
			empty.FillRectangle(cache, Rectangle.FromLTRB(ri.DataBounds.Right, ri.Bounds.Top, ri.Bounds.Right, ri.Bounds.Bottom));
			DrawIndent(cache, ri);
			if(!ri.ButtonBounds.IsEmpty) DrawButton(cache, ri);
			if(!ri.SelectImageBounds.IsEmpty || !ri.StateImageBounds.IsEmpty) DrawImages(cache, ri);
			foreach(CellInfo cell in ri.Cells) DrawCell(cache, cell);
			if(!ri.PreviewBounds.IsEmpty) DrawPreview(cache, ri);
			// A one-pixel line along the row's bottom edge, across the data bounds.
			if(TreeList.OptionsView.ShowHorzLines)
				cache.FillRectangle(SystemColors.ControlDark, Rectangle.FromLTRB(ri.DataBounds.Left, ri.Bounds.Bottom - 1, ri.DataBounds.Right, ri.Bounds.Bottom));
			// Row footers are drawn after the row's own parts, still inside the data clip.
			foreach(RowFooterInfo footer in ri.RowFooters) DrawRowFooter(cache, ri, footer);
			cache.Graphics.Clip = clip;
		}
		/// <summary>
		/// The focused row's indicator shows an arrow, or a pencil while it is edited.
		/// </summary>
		protected virtual void DrawIndicator(GraphicsCache cache, RowInfo ri) {
			Rectangle r = ri.IndicatorInfo.Bounds;
			if(r.Width <= 0) return;
			AppearanceObject appearance = new AppearanceObject(ViewInfo.PaintAppearance.HeaderPanel);
			CustomDrawNodeIndicatorEventArgs e = new CustomDrawNodeIndicatorEventArgs(cache, r, appearance, ri.Node);
			TreeList.RaiseCustomDrawNodeIndicator(e);
			if(e.Handled) return;
			cache.FillRectangle(appearance.GetBackColor(), r);
			DrawElementBorder(cache, r, false);
			// The glyph is centred on the data line, not on the whole row, so a preview or row
			// footers do not push it down.
			int cx = r.Left + r.Width / 2, cy = r.Top + Math.Min(r.Height, ri.DataBounds.Height) / 2;
			Brush brush = appearance.GetForeBrush(cache);
			// Any other ImageIndex draws only the background and border.
			if(ri.IndicatorInfo.ImageIndex == 0)
				cache.Graphics.FillPolygon(brush, new Point[] { new Point(cx - 2, cy - 4), new Point(cx + 2, cy), new Point(cx - 2, cy + 4) });
			if(ri.IndicatorInfo.ImageIndex == 1) {
				cache.Graphics.FillPolygon(brush, new Point[] { new Point(cx + 1, cy - 5), new Point(cx + 3, cy - 3), new Point(cx - 2, cy + 2), new Point(cx - 4, cy) });
				cache.Graphics.FillPolygon(brush, new Point[] { new Point(cx - 4, cy + 1), new Point(cx - 3, cy + 3), new Point(cx - 5, cy + 3) });
			}
		}
		/// <summary>
		/// The tree lines: an ancestor's line going down, the node's line joining its siblings
		/// with a stroke to its content.
		/// </summary>
		protected virtual void DrawIndent(GraphicsCache cache, RowInfo ri) {
			Rectangle r = ri.IndentBounds;
			if(r.Width <= 0) return;
			// ShowIndentAsRowStyle decides whether the indent takes the row's appearance or the
			// Empty appearance.
			AppearanceObject appearance = TreeList.OptionsView.ShowIndentAsRowStyle ? ri.PaintAppearance : ViewInfo.PaintAppearance.GetAppearance(AppearanceName.Empty);
			CustomDrawNodeIndentEventArgs e = new CustomDrawNodeIndentEventArgs(cache, r, appearance, ri.Node);
			TreeList.RaiseCustomDrawNodeIndent(e);
			if(e.Handled) return;
			appearance.FillRectangle(cache, r);
			Brush brush = ViewInfo.LineBrush;
			// Without a line brush, the indent is filled but no lines are drawn.
			if(brush == null) return;
			int width = TreeList.TreeLevelWidth, cy = r.Top + ri.DataBounds.Height / 2;
			for(int n = 0; n < ri.Indents.Count; n++) {
				int left = r.Left + n * width, cx = left + width / 2;
				RowIndentItem item = (RowIndentItem)ri.Indents[n];
				// Each indent level n gets its own slot of TreeLevelWidth pixels, with a vertical
				// line at its centre cx. up draws from the top to the middle of the data line cy,
				// and down draws from cy to the bottom; Root and NextChild get both and so form
				// one continuous line.
				bool up = item == RowIndentItem.Root || item == RowIndentItem.NextChild || item == RowIndentItem.LastChild;
				bool down = item == RowIndentItem.Root || item == RowIndentItem.NextChild || item == RowIndentItem.FirstRoot || item == RowIndentItem.Parent;
				if(up) cache.FillRectangle(brush, Rectangle.FromLTRB(cx, r.Top, cx + 1, cy));
				if(down) cache.FillRectangle(brush, Rectangle.FromLTRB(cx, cy, cx + 1, r.Bottom));
				// Single and Parent get a full-width horizontal stroke; every other kind except
				// Root and None gets a stroke from the centre to the right edge of the slot.
				if(item == RowIndentItem.Single || item == RowIndentItem.Parent) cache.FillRectangle(brush, new Rectangle(left, cy, width, 1));
				else if(item != RowIndentItem.Root && item != RowIndentItem.None) cache.FillRectangle(brush, Rectangle.FromLTRB(cx, cy, left + width, cy + 1));
			}
		}
		protected virtual void DrawButton(GraphicsCache cache, RowInfo ri) {
			Rectangle r = ri.ButtonBounds;
			bool expanded = ri.Node.Expanded;
			AppearanceObject appearance = new AppearanceObject(ViewInfo.PaintAppearance.TreeLine);
			CustomDrawNodeButtonEventArgs e = new CustomDrawNodeButtonEventArgs(cache, r, appearance, ri.Node, expanded);
			TreeList.RaiseCustomDrawNodeButton(e);
			if(e.Handled) return;
			// Drawn as a bordered box with a horizontal bar inset 2 pixels; a collapsed node adds
			// the vertical bar, which makes a plus.
			cache.FillRectangle(SystemColors.Window, r);
			cache.DrawRectangle(cache.GetPen(appearance.GetBackColor()), new Rectangle(r.Left, r.Top, r.Width - 1, r.Height - 1));
			Brush brush = cache.GetSolidBrush(SystemColors.WindowText);
			int cx = r.Left + r.Width / 2, cy = r.Top + r.Height / 2;
			cache.FillRectangle(brush, new Rectangle(r.Left + 2, cy, r.Width - 4, 1));
			if(!expanded) cache.FillRectangle(brush, new Rectangle(cx, r.Top + 2, 1, r.Height - 4));
		}
		protected virtual void DrawImages(GraphicsCache cache, RowInfo ri) {
			// The bounds cover whichever image area is present, or the union of both when both
			// are.
			Rectangle bounds = ri.SelectImageBounds.IsEmpty ? ri.StateImageBounds : ri.StateImageBounds.IsEmpty ? ri.SelectImageBounds : Rectangle.Union(ri.SelectImageBounds, ri.StateImageBounds);
			// The strip under the images, down to the row's bottom, is filled before the event, so
			// it is painted even when a handler draws the images.
			ri.PaintAppearance.FillRectangle(cache, Rectangle.FromLTRB(bounds.Left, bounds.Bottom, bounds.Right, ri.Bounds.Bottom));
			CustomDrawNodeImagesEventArgs e = new CustomDrawNodeImagesEventArgs(cache, bounds, ri.PaintAppearance, ri.Node, ri.SelectImageIndex, ri.StateImageIndex);
			TreeList.RaiseCustomDrawNodeImages(e);
			if(e.Handled) return;
			ri.PaintAppearance.FillRectangle(cache, bounds);
			// The indexes come from the event args, so a handler can switch images without drawing
			// them itself.
			DrawImage(cache, TreeList.SelectImageList, e.SelectImageIndex, ri.SelectImageBounds);
			DrawImage(cache, TreeList.StateImageList, e.StateImageIndex, ri.StateImageBounds);
		}
		void DrawImage(GraphicsCache cache, ImageList images, int index, Rectangle bounds) {
			// A missing list, an out-of-range or negative index, or empty bounds draw nothing. The
			// image sits 1 pixel in from the left and is centred vertically.
			if(images == null || index < 0 || index >= images.Images.Count || bounds.IsEmpty) return;
			images.Draw(cache.Graphics, bounds.Left + 1, bounds.Top + (bounds.Height - images.ImageSize.Height) / 2, index);
		}
		/// <summary>
		/// The cell's editor painter draws the value's text; the focused cell gets a focus frame.
		/// </summary>
		protected virtual void DrawCell(GraphicsCache cache, CellInfo cell) {
			Rectangle textBounds = Rectangle.Inflate(cell.CellValueRect, -CellInfo.CellTextIndent, 0);
			// The view info is calculated before the event, so DisplayText already holds the
			// formatted value that the handler receives.
			cell.CalcViewInfo(cache.Graphics, Point.Empty, textBounds);
			CustomDrawNodeCellEventArgs e = new CustomDrawNodeCellEventArgs(cache, cell.Bounds, cell.PaintAppearance, cell.RowInfo.Node, cell.ColumnInfo.Column, cell.EditorViewInfo.DisplayText);
			TreeList.RaiseCustomDrawNodeCell(e);
			if(e.Handled) return;
			cell.PaintAppearance.FillRectangle(cache, cell.Bounds);
			// Whatever CellText the handler left is what the editor painter draws.
			cell.EditorViewInfo.DisplayText = e.CellText;
			GetEditPainter(cell.Item).Draw(new ControlGraphicsInfoArgs(cell.EditorViewInfo, cache, textBounds));
			if(TreeList.OptionsView.ShowVertLines)
				cache.FillRectangle(SystemColors.ControlDark, Rectangle.FromLTRB(cell.Bounds.Right - 1, cell.Bounds.Top, cell.Bounds.Right, cell.Bounds.Bottom));
			// The focus frame needs all four conditions: the option on, the row focused, the cell
			// in the focused column and the control holding focus.
			if(TreeList.OptionsView.ShowFocusedFrame && cell.RowInfo.Focused && cell.ColumnInfo.Column == TreeList.FocusedColumn && TreeList.HasFocus)
				ControlPaint.DrawFocusRectangle(cache.Graphics, cell.CellValueRect);
		}
		BaseEditPainter GetEditPainter(RepositoryItem item) {
			// Cells without an editor fall back to the default repository item for object.
			if(item == null) item = TreeList.ContainerHelper.DefaultRepository.GetRepositoryItem(typeof(object));
			BaseEditPainter painter = editPainters[item] as BaseEditPainter;
			// A painter is created the first time an item is seen, and is reused for every later
			// cell with the same item.
			if(painter == null) editPainters[item] = painter = item.CreatePainter();
			return painter;
		}
		protected virtual void DrawPreview(GraphicsCache cache, RowInfo ri) {
			AppearanceObject appearance = new AppearanceObject();
			// The two appearances are combined in opposite orders for focused or selected rows and
			// for all other rows.
			if(ri.Focused || ri.Selected) AppearanceHelper.Combine(appearance, ri.PaintAppearance, ViewInfo.PaintAppearance.Preview);
			else AppearanceHelper.Combine(appearance, ViewInfo.PaintAppearance.Preview, ri.PaintAppearance);
			appearance.TextOptions.WordWrap = true;
			CustomDrawNodePreviewEventArgs e = new CustomDrawNodePreviewEventArgs(cache, ri.PreviewBounds, appearance, ri.Node, ri.PreviewText);
			TreeList.RaiseCustomDrawNodePreview(e);
			if(e.Handled) return;
			appearance.FillRectangle(cache, ri.PreviewBounds);
			// The text is inset by three cell text indents on each side and 2 pixels at top and
			// bottom, and it wraps.
			appearance.DrawString(cache, e.PreviewText, Rectangle.Inflate(ri.PreviewBounds, -CellInfo.CellTextIndent * 3, -2));
		}
		#endregion
		#region Footers
		protected virtual void DrawRowFooter(GraphicsCache cache, RowInfo ri, RowFooterInfo footer) {
			AppearanceObject appearance = new AppearanceObject(ViewInfo.PaintAppearance.GroupFooter);
			CustomDrawRowFooterEventArgs e = new CustomDrawRowFooterEventArgs(cache, footer.Bounds, appearance, footer.Node);
			TreeList.RaiseCustomDrawRowFooter(e);
			if(e.Handled) return;
			appearance.FillRectangle(cache, footer.Bounds);
			foreach(FooterCellInfo cell in footer.Cells) {
				// Each group footer cell summarises the node's child nodes; the handler may
				// replace the formatted text.
				object value = TreeList.GetGroupSummaryValue(cell.Column, footer.Node.Nodes);
				CustomDrawRowFooterCellEventArgs ce = new CustomDrawRowFooterCellEventArgs(cache, cell.Bounds, appearance, cell.Column, TreeList.GetSummaryText(cell.ItemType, value), cell.ItemType, footer.Node);
				TreeList.RaiseCustomDrawRowFooterCell(ce);
				if(!ce.Handled) DrawFooterCell(cache, cell.Bounds, appearance, ce.Text);
			}
		}
		protected virtual void DrawFooter(GraphicsCache cache) {
			Rectangle footer = ViewInfo.ViewRects.Footer;
			AppearanceObject appearance = new AppearanceObject(ViewInfo.PaintAppearance.FooterPanel);
			CustomDrawEventArgs e = new CustomDrawEventArgs(cache, footer, appearance);
			TreeList.RaiseCustomDrawFooter(e);
			// A handled footer event also suppresses the footer cells and their events.
			if(e.Handled) return;
			appearance.FillRectangle(cache, footer);
			DrawElementBorder(cache, footer, false);
			Region clip = cache.Graphics.Clip;
			cache.Graphics.SetClip(Rectangle.Intersect(footer, DataClip), CombineMode.Intersect);
			foreach(FooterCellInfo cell in ViewInfo.SummaryFooterInfo.Cells) {
				CustomDrawFooterCellEventArgs ce = new CustomDrawFooterCellEventArgs(cache, cell.Bounds, appearance, cell.Column, TreeList.GetSummaryText(cell.ItemType, TreeList.GetSummaryValue(cell.Column)), cell.ItemType);
				TreeList.RaiseCustomDrawFooterCell(ce);
				if(!ce.Handled) DrawFooterCell(cache, cell.Bounds, appearance, ce.Text);
			}
			cache.Graphics.Clip = clip;
		}
		void DrawFooterCell(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, string text) {
			// Footer cells always use the pressed border, which draws them sunken in the 3D
			// styles.
			DrawElementBorder(cache, bounds, true);
			appearance.DrawString(cache, text, Rectangle.Inflate(bounds, -CellInfo.CellTextIndent, 0));
		}
		protected virtual void DrawEmptyArea(GraphicsCache cache, Rectangle bounds) {
			if(bounds.Height <= 0) return;
			AppearanceObject appearance = new AppearanceObject(ViewInfo.PaintAppearance.GetAppearance(AppearanceName.Empty));
			CustomDrawEmptyAreaEventArgs e = new CustomDrawEmptyAreaEventArgs(cache, bounds, appearance);
			TreeList.RaiseCustomDrawEmptyArea(e);
			if(!e.Handled) appearance.FillRectangle(cache, bounds);
		}
		#endregion
		/// <summary>
		/// Disposes the drag image list built in the constructor.
		/// </summary>
		public virtual void Dispose() { nodeDragImages.Dispose(); }
	}
}
