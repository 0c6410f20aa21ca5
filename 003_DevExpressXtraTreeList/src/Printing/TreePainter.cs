/*
 * Draws the parts of a printed tree list: tree indent lines, expand buttons, node images, text
 * cells and editor-painted cells. Each brick class adapts one part to the printing IBrick
 * interface; the printing system calls IBrick.Draw, which wraps the Graphics in a GraphicsCache
 * for that call only and hands it to the subclass's IBrick_Draw override. Tree lines and buttons
 * are delegated to a shared TreePainter, which holds the Graphics only while DrawIndents runs.
 * Rectangles arrive in document units; fills and lines use them directly, while text and editor
 * content are converted to pixels and drawn between BeginPaint and EndPaint of a print paint
 * object.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using System.Collections;
using DevExpress.XtraTreeList.Internal;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;
namespace DevExpress.XtraTreeList.Printing {
	public class TreePainter {
		/// <summary>
		/// One and two screen pixels expressed in document units, used as line thickness and
		/// insets.
		/// </summary>
		public static readonly float 
			One = XtraPrinting.GraphicsUnitConverter.Convert(1, XtraPrinting.GraphicsDpi.Pixel, XtraPrinting.GraphicsDpi.Document),
			Two = XtraPrinting.GraphicsUnitConverter.Convert(2, XtraPrinting.GraphicsDpi.Pixel, XtraPrinting.GraphicsDpi.Document);
		/// <summary>
		/// Set only for the duration of DrawIndents; the indent helpers draw on it.
		/// </summary>
		Graphics g;
		
		/// <summary>
		/// Must be assigned before DrawButton runs, since every fill there reads it.
		/// </summary>
		internal AppearanceObject ButtonStyle;
		public TreePainter() {
			g = null;
			ButtonStyle = null;
		}
		/// <summary>
		/// Each indent kind draws its lines in one cell of indentItem.Width, then X steps by that
		/// width, so None leaves a blank cell; a 60-wide brick with three indents draws at X, X+20
		/// and X+40.
		/// </summary>
		internal void DrawIndents(Graphics g, ArrayList indents, RectangleF indentItem, Brush brush) {
			this.g = g;
			foreach(RowIndentItem ind in indents) {
				switch (ind) {
					case RowIndentItem.FirstRoot: 
						DrawFirstRootIndentItem(indentItem, brush);
						break;
					case RowIndentItem.Root: 
						DrawRootIndentItem(indentItem, brush);
						break;
					case RowIndentItem.LastRoot: 
						DrawLastRootIndentItem(indentItem, brush);
						break;
					case RowIndentItem.Parent: 
						DrawParentIndentItem(indentItem, brush);
						break;
					case RowIndentItem.Single: 
						DrawSingleIndentItem(indentItem, brush);
						break;
					case RowIndentItem.NextChild: 
						DrawNextChildIndentItem(indentItem, brush);
						break;
					case RowIndentItem.LastChild: 
						DrawLastChildIndentItem(indentItem, brush);
						break;
					case RowIndentItem.None:
						break;
				}
				indentItem.X += indentItem.Width;
			}
			this.g = null;
		}

		/// <summary>
		/// Horizontal stub from the centre to the right edge, plus a vertical line from the centre
		/// down past the bottom by One.
		/// </summary>
		void DrawFirstRootIndentItem(RectangleF indentItem, Brush foreBrush) {
			g.FillRectangle(foreBrush, new RectangleF(indentItem.Left + (indentItem.Width - One) / 2f, indentItem.Top + (indentItem.Height - One) / 2f, indentItem.Width / 2f, One));
			g.FillRectangle(foreBrush, new RectangleF(indentItem.Left + (indentItem.Width - One) / 2f, indentItem.Top + (indentItem.Height - One) / 2f, One, indentItem.Height / 2f + One));
		}

		void DrawRootIndentItem(RectangleF indentItem, Brush foreBrush) {
			g.FillRectangle(foreBrush, new RectangleF(indentItem.Left + (indentItem.Width - One) / 2f, indentItem.Top, One, indentItem.Height));
		}

		/// <summary>
		/// Only the horizontal stub from the centre to the right edge.
		/// </summary>
		void DrawLastRootIndentItem(RectangleF indentItem, Brush foreBrush) {
			g.FillRectangle(foreBrush, new RectangleF(indentItem.Left + (indentItem.Width - One) / 2f, indentItem.Top + (indentItem.Height - One) / 2f, indentItem.Width / 2f, One));
		}

		/// <summary>
		/// Full-width horizontal line plus a vertical line from the centre downward.
		/// </summary>
		void DrawParentIndentItem(RectangleF indentItem, Brush foreBrush) {
			DrawSingleIndentItem(indentItem, foreBrush);
			g.FillRectangle(foreBrush, new RectangleF(indentItem.Left + (indentItem.Width - One) / 2f, indentItem.Top + (indentItem.Height - One) / 2f, One, indentItem.Height / 2f + One));
		}

		void DrawSingleIndentItem(RectangleF indentItem, Brush foreBrush) {
			g.FillRectangle(foreBrush, new RectangleF(indentItem.Left, indentItem.Top + (indentItem.Height - One) / 2f, indentItem.Width, One));
		}

		/// <summary>
		/// Full-height vertical line plus the right-hand horizontal stub.
		/// </summary>
		void DrawNextChildIndentItem(RectangleF indentItem, Brush foreBrush) {
			DrawRootIndentItem(indentItem, foreBrush);
			g.FillRectangle(foreBrush, new RectangleF(indentItem.Left + (indentItem.Width - One) / 2f, indentItem.Top + (indentItem.Height - One) / 2f, indentItem.Width / 2f, One));
		}

		/// <summary>
		/// Vertical line from the top to the centre and a right-hand stub, forming an L.
		/// </summary>
		void DrawLastChildIndentItem(RectangleF indentItem, Brush foreBrush) {
			g.FillRectangle(foreBrush, new RectangleF(indentItem.Left + (indentItem.Width - One) / 2f, indentItem.Top, One, indentItem.Height / 2f));
			g.FillRectangle(foreBrush, new RectangleF(indentItem.Left + (indentItem.Width - One) / 2f, indentItem.Top + (indentItem.Height - One) / 2f, indentItem.Width / 2f, One));
		}

		/// <summary>
		/// Draws a filled, outlined box with a horizontal bar inset by Two on each side; the
		/// vertical bar that turns it into a plus is added only when the node is collapsed.
		/// </summary>
		internal void DrawButton(GraphicsCache cache, bool buttonExpanded, RectangleF rf) {
			Graphics g = cache.Graphics;
			if(g == null) return;
			g.FillRectangle(ButtonStyle.GetBackBrush(cache), rf);
			g.DrawRectangle(ButtonStyle.GetForePen(cache), rf.Left, rf.Top, rf.Width, rf.Height);
			g.FillRectangle(ButtonStyle.GetForeBrush(cache), new RectangleF(rf.Left + Two, rf.Top + (rf.Height - One) / 2f, rf.Width - 2f * Two, One));
			if (!buttonExpanded) {
				g.FillRectangle(ButtonStyle.GetForeBrush(cache), new RectangleF(rf.Left + (rf.Width - One) / 2f, rf.Top + Two, One, rf.Height - 2f * Two));
			}
		}
	}
	public class PrintBrick : XtraPrinting.IBrick, XtraPrinting.IAccessible {
		static DevExpress.Utils.Paint.XPaint printPaint = new DevExpress.Utils.Paint.XPrintPaint();
		GraphicsCache cache;
		AppearanceObject appearance;

		/// <summary>
		/// The appearance may be null when a subclass overrides IBrick_Draw without calling the
		/// base.
		/// </summary>
		protected PrintBrick(AppearanceObject appearance) {
			this.appearance = appearance;
		}

		/// <summary>
		/// The cache exists only while this call runs; it is disposed and cleared afterwards, so
		/// Cache is null outside drawing.
		/// </summary>
		void XtraPrinting.IBrick.Draw(Graphics g, RectangleF rf) { 
			using(cache = new GraphicsCache(g)) {
				IBrick_Draw(rf);
			}
			this.cache = null;
		}
		
		/// <summary>
		/// Fills the brick with the appearance background, rounding the rectangle without changing
		/// its unit.
		/// </summary>
		protected virtual void IBrick_Draw(RectangleF rf) {
			appearance.FillRectangle(Cache, SimpleConvert(rf));
		}

		protected virtual void DrawString(string text, RectangleF bounds) {
			// Leaves a margin of three pixels' width at each side and one pixel top and bottom.
			bounds.Inflate(-TreePainter.Two - TreePainter.One, -TreePainter.One);
			// Drawn in pixel coordinates, as the cells' text is: GDI+ may ignore a document page
			// unit for strings, though not for fills.
			Rectangle r = ConvertRect(bounds);
			printPaint.BeginPaint(Cache.Graphics);
			try {
				Cache.Graphics.DrawString(text, Appearance.GetFont(), Appearance.GetForeBrush(Cache), r, Appearance.GetStringFormat());
			} finally {
				printPaint.EndPaint(Cache.Graphics);
			}
		}
		
		/// <summary>
		/// Only rounds values, keeping the unit; Convert.ToInt32 rounds half to even, so 2.5
		/// becomes 2 and 3.5 becomes 4.
		/// </summary>
		protected Rectangle SimpleConvert(RectangleF rf) {
			PointF pf = rf.Location;
			return new Rectangle(new Point(Convert.ToInt32(pf.X), Convert.ToInt32(rf.Location.Y)),
				new Size(Convert.ToInt32(rf.Size.Width), Convert.ToInt32(rf.Size.Height)));
		}
		
		/// <summary>
		/// Converts a document-unit length to pixels and rounds it.
		/// </summary>
		protected int ConvertFloat(float doc) {
			return Convert.ToInt32(XtraPrinting.GraphicsUnitConverter.Convert(doc, GraphicsUnit.Document, GraphicsUnit.Pixel));
		}

		protected Rectangle ConvertRect(RectangleF r) {
			return new Rectangle(ConvertFloat(r.X), ConvertFloat(r.Y), ConvertFloat(r.Width), ConvertFloat(r.Height));
		}
		
		/// <summary>
		/// The property and accessibility interfaces expose nothing: getters return null and
		/// setters do nothing.
		/// </summary>
		Hashtable XtraPrinting.IBrick.GetProperties() { 
			return null;
		}
		
		void XtraPrinting.IBrick.SetProperties(Hashtable table) { 
		}

		void XtraPrinting.IBrick.SetProperties(object[,] properties) {
		}

		object XtraPrinting.IAccessible.GetProperty(string name) {
			return null;
		}

		void XtraPrinting.IAccessible.SetProperty(string name, object value) {
		}

		object XtraPrinting.IAccessible.InvokeMethod(string name, object[] args) {
			return null;
		}
		
		protected GraphicsCache Cache {
			get { return cache; }
		}

		public AppearanceObject Appearance {
			get { return appearance; }
		}
	}
	/// <summary>
	/// Fills the background, then draws the text on top; the border brush is only used by
	/// subclasses.
	/// </summary>
	public class TextBrick : PrintBrick {
		string text;
		protected Brush borderBrush;
		
		public TextBrick(AppearanceObject appearance, string text, Brush borderBrush) : base(appearance) {
			this.text = text;
			this.borderBrush = borderBrush;
		}
		
		protected override void IBrick_Draw(RectangleF rf) {
			base.IBrick_Draw(rf);
			DrawString(text, rf);
		}
	}

	public class LineTextBrick : TextBrick {
		bool drawHorz, drawVert;
		
		public LineTextBrick(AppearanceObject appearance, bool drawHorz, bool drawVert, string text, Brush borderBrush) : base(appearance, text, borderBrush) {
			this.drawHorz = drawHorz;
			this.drawVert = drawVert;
		}

		/// <summary>
		/// Borders are drawn after the text so the lines lie over it.
		/// </summary>
		protected override void IBrick_Draw(RectangleF rf) {
			base.IBrick_Draw(rf);
			DrawBorder(rf);
		}

		/// <summary>
		/// Lines sit at Top, Bottom, Left and Right, each One thick, so the bottom and right lines
		/// extend One past the rectangle.
		/// </summary>
		protected virtual void DrawBorder(RectangleF r) {
			if (drawHorz) {
				Cache.Graphics.FillRectangle(borderBrush, new RectangleF(r.Left, r.Top, r.Width, TreePainter.One));
				Cache.Graphics.FillRectangle(borderBrush, new RectangleF(r.Left, r.Bottom, r.Width, TreePainter.One));
			}
			if (drawVert) {
				Cache.Graphics.FillRectangle(borderBrush, new RectangleF(r.Left, r.Top, TreePainter.One, r.Height));
				Cache.Graphics.FillRectangle(borderBrush, new RectangleF(r.Right, r.Top, TreePainter.One, r.Height));
			}
		}
	}

	public class BorderTextBrick : LineTextBrick {
		internal BorderTextBrick(AppearanceObject appearance, string text, Brush borderBrush) 
			: base(appearance, true, true, text, borderBrush) {}
	}

	/// <summary>
	/// Background fill is skipped unless FillIndent is set; the width is split evenly among the
	/// indent items.
	/// </summary>
	public class TreeBrick : PrintBrick {
		internal ArrayList indents;
		TreePainter treePainter;
		Brush brush;
		internal bool FillIndent;

		public TreeBrick(TreePainter treePainter, ArrayList indents, AppearanceObject appearance, Brush brush) : base(appearance) {
			this.indents = indents;
			this.treePainter = treePainter;
			this.brush = brush;
			FillIndent = false;
		}
		protected override void IBrick_Draw(RectangleF rf) {
			if (FillIndent)
				base.IBrick_Draw(rf);
			RectangleF indentItem = rf;
			indentItem.Width = rf.Width / indents.Count;
			treePainter.DrawIndents(Cache.Graphics, indents, indentItem, brush);
		}
	}
	public class ButtonBrick : PrintBrick {
		TreePainter treePainter;
		TreeListNode node;
		bool expanded;

		/// <summary>
		/// The button prints as expanded when printAll is set, whatever the node's own state.
		/// </summary>
		public ButtonBrick(TreePainter treePainter, TreeListNode node, bool printAll) : base(null) {
			this.treePainter = treePainter;
			this.node = node;
			this.expanded = printAll || node.Expanded; 
		}
		protected override void IBrick_Draw(RectangleF rf) {
			treePainter.DrawButton(Cache, expanded, rf);
		}

		public TreeListNode Node {
			get { return node; }
		}
	}
	public class ImagesBrick : PrintBrick {
		Image select, state;
		Brush indentBrush;
		internal bool FillIndent;
		public ImagesBrick(Image select, Image state, Brush indentBrush) : base(null) {
			this.select = select;
			this.state = state;
			this.indentBrush = indentBrush;
			FillIndent = false;
		}
		protected override void IBrick_Draw(RectangleF rf) {
			if (FillIndent)
				Cache.Graphics.FillRectangle(indentBrush, rf);
			DrawImages(SimpleConvert(rf));
		}

		/// <summary>
		/// The select image is drawn at the left and the state image right after it, each centred
		/// vertically; image pixel sizes are converted to the page unit first. Without a select
		/// image, width stays 0 and the state image starts at the left edge.
		/// </summary>
		protected virtual void DrawImages(Rectangle r) {
			int width = 0; int height, y;
			if (select != null) {
				height = Convert.ToInt32(XtraPrinting.GraphicsUnitConverter.Convert(select.Size.Height, GraphicsUnit.Pixel, Cache.Graphics.PageUnit));
				// Centring example: a rectangle 60 high and an image 50 high in page units give y
				// = top + 5.
				y = r.Location.Y + (r.Height - height) / 2;
				Cache.Graphics.DrawImageUnscaled(select, r.Location.X, y);
				width = Convert.ToInt32(XtraPrinting.GraphicsUnitConverter.Convert(select.Size.Width, GraphicsUnit.Pixel, Cache.Graphics.PageUnit));
			}
			if (state != null) {
				height = Convert.ToInt32(XtraPrinting.GraphicsUnitConverter.Convert(state.Size.Height, GraphicsUnit.Pixel, Cache.Graphics.PageUnit));
				y = r.Location.Y + (r.Height - height) / 2;
				Cache.Graphics.DrawImageUnscaled(state, r.Location.X + width, y);
			}
		}
	}

	public class CellBrick : LineTextBrick {
		static DevExpress.Utils.Paint.XPaint xp = new DevExpress.Utils.Paint.XPrintPaint();
		
		TreeList TreeList {
			get { return cell.ColumnInfo.Column.TreeList; }
		}

		ViewInfo.CellInfo cell;
		TreeListPrinter printer;
		internal BaseEditPainter pb;
		/// <summary>
		/// The text passed to the base is empty because the editor painter draws the cell content.
		/// </summary>
		public CellBrick(ViewInfo.CellInfo cell, TreeListOptionsPrint optionsPrint, TreeListPrinter printer, Brush borderBrush) : 
			base(cell.PaintAppearance, optionsPrint.PrintHorzLines, optionsPrint.PrintVertLines, string.Empty, borderBrush) {
			this.cell = cell;
			this.printer = printer;
			pb = null;
		}

		protected override void IBrick_Draw(RectangleF rf) {
			// The editor content is drawn in pixels, while the border keeps the document-unit
			// rectangle.
			Rectangle r = ConvertRect(rf);
			DrawText(r);
			DrawBorder(rf);
		}

		/// <summary>
		/// Swaps in the print paint object, which takes pixel coordinates while it paints, marks
		/// the printer as printing and sets PrintingCell for the duration of the paint; the finally
		/// block restores all of them even if the editor painter throws. pb must be assigned before
		/// drawing.
		/// </summary>
		protected virtual void DrawText(Rectangle r) {
			if (cell.EditorViewInfo == null) return;
			DevExpress.Utils.Paint.XPaint oldp = Cache.Paint;
			Cache.Paint = xp;
			xp.BeginPaint(Cache.Graphics);
			printer.isPrinting = true;
			try {
				TreeList.PrintingCell = cell;
				cell.EditorViewInfo.PaintAppearance = cell.PaintAppearance;
				// Moves the left edge one pixel right while keeping the right edge: X 10 and Width
				// 100 become X 11 and Width 99, still ending at 110.
				r.Width--;
				r.X ++;
				cell.CellValueRect = r;
				cell.CalcViewInfo(Cache.Graphics, new Point(-1, -1), r);
				pb.Draw(new ControlGraphicsInfoArgs(cell.EditorViewInfo, Cache, r)); 
				// Runs after the editor paint so it fills the margins around whatever value
				// rectangle the view info calculation left in CellValueRect.
				FillCellIndent(Cache.Graphics, r, xp);
			} finally {
				printer.isPrinting = false;
				xp.EndPaint(Cache.Graphics);
				Cache.Paint = oldp;
				TreeList.PrintingCell = null;
			}
		}

		/// <summary>
		/// Fills the four strips of br outside the value rectangle with the cell background: above,
		/// below, left and right. The bottom and right strips start one pixel inside the value
		/// rectangle; with br from 0 to 100 and the value from 5 to 95, the top strip is 5 high and
		/// the bottom strip starts at 94 and is 6 high.
		/// </summary>
		protected void FillCellIndent(Graphics g, Rectangle br, DevExpress.Utils.Paint.XPaint pnt) {
			Rectangle val = cell.CellValueRect;
			Rectangle r = new Rectangle(br.Left, br.Top, br.Width, val.Top - br.Top);
			Brush brush = cell.PaintAppearance.GetBackBrush(Cache);
			pnt.FillRectangle(g, brush, r);
			r = new Rectangle(br.Left, val.Bottom - 1, br.Width, br.Bottom - val.Bottom + 1);
			pnt.FillRectangle(g, brush, r);
			r = new Rectangle(br.Left, val.Top, val.Left - br.Left, val.Height);
			pnt.FillRectangle(g, brush, r);
			r = new Rectangle(val.Right - 1, val.Top, br.Right - val.Right + 1, val.Height);
			pnt.FillRectangle(g, brush, r);
		}
	}
}
