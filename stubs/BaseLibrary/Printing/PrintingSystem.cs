// Stand-in for the base library's printing system: it asks a printable control for the bricks of
// its areas, lays them out on pages of a given size (in document units, 1/300 inch) and draws a
// page onto a Graphics. The header area is repeated at the top of every page; the rows of the
// detail and footer areas go on to the next page where a page is full.
using System;
using System.Collections;
using System.Drawing;

namespace DevExpress.XtraPrinting {
	public interface IBrickGraphics {
		void DrawBrick(IBrick brick, RectangleF rect);
	}

	/// <summary>
	/// The bricks of an area, or of a page with bounds that include the margins.
	/// </summary>
	public class Page : IBrickGraphics {
		internal ArrayList Bricks = new ArrayList(), Bounds = new ArrayList();
		public void DrawBrick(IBrick brick, RectangleF rect) {
			Bricks.Add(brick);
			Bounds.Add(rect);
		}
		internal float Height {
			get {
				float height = 0;
				foreach(RectangleF r in Bounds) height = Math.Max(height, r.Bottom);
				return height;
			}
		}
	}

	public class PrintingSystem {
		public const string DetailHeader = "DetailHeader", Detail = "Detail", DetailFooter = "DetailFooter";
		ArrayList pages = new ArrayList();
		SizeF pageSize = new SizeF(2550, 3300);
		float margin = 300;
		public ArrayList Pages { get { return pages; } }
		public void CreateDocument(IPrintable printable) {
			Page header = new Page(), body = new Page(), footer = new Page();
			printable.Initialize(this);
			printable.CreateArea(DetailHeader, header);
			printable.CreateArea(Detail, body);
			printable.CreateArea(DetailFooter, footer);
			float bodyHeight = body.Height;
			for(int n = 0; n < footer.Bricks.Count; n++) {
				RectangleF r = (RectangleF)footer.Bounds[n];
				r.Offset(0, bodyHeight);
				body.DrawBrick((IBrick)footer.Bricks[n], r);
			}
			Paginate(header, body);
		}
		/// <summary>
		/// Bricks that start at one height make a band; a band that does not fit below the last one
		/// opens a new page.
		/// </summary>
		void Paginate(Page header, Page body) {
			pages.Clear();
			float top = float.MaxValue, shift = 0, headerHeight = header.Height, space = pageSize.Height - 2 * margin - headerHeight;
			Page page = null;
			foreach(int index in SortByTop(body)) {
				RectangleF r = (RectangleF)body.Bounds[index];
				if(page == null || r.Top != top && BandBottom(body, r.Top) - shift > space) {
					page = NewPage(header);
					shift = r.Top;
				}
				top = r.Top;
				r.Offset(margin, margin + headerHeight - shift);
				page.DrawBrick((IBrick)body.Bricks[index], r);
			}
			if(page == null) NewPage(header);
		}
		Page NewPage(Page header) {
			Page page = new Page();
			for(int n = 0; n < header.Bricks.Count; n++) {
				RectangleF r = (RectangleF)header.Bounds[n];
				r.Offset(margin, margin);
				page.DrawBrick((IBrick)header.Bricks[n], r);
			}
			pages.Add(page);
			return page;
		}
		static int[] SortByTop(Page area) {
			int[] indexes = new int[area.Bricks.Count];
			for(int n = 0; n < indexes.Length; n++) indexes[n] = n;
			Array.Sort(indexes, new TopComparer(area));
			return indexes;
		}
		class TopComparer : IComparer {
			Page area;
			public TopComparer(Page area) { this.area = area; }
			public int Compare(object a, object b) {
				int result = ((RectangleF)area.Bounds[(int)a]).Top.CompareTo(((RectangleF)area.Bounds[(int)b]).Top);
				return result != 0 ? result : ((int)a).CompareTo((int)b);
			}
		}
		static float BandBottom(Page area, float top) {
			float bottom = top;
			foreach(RectangleF r in area.Bounds)
				if(r.Top == top) bottom = Math.Max(bottom, r.Bottom);
			return bottom;
		}
		/// <summary>
		/// Draws in document units; a brick that draws in pixels switches the page unit itself.
		/// </summary>
		public void Draw(Graphics g, int pageIndex) {
			GraphicsUnit unit = g.PageUnit;
			float scale = g.PageScale;
			g.PageUnit = GraphicsUnit.Document;
			g.PageScale = 1;
			try {
				Page page = (Page)pages[pageIndex];
				for(int n = 0; n < page.Bricks.Count; n++) ((IBrick)page.Bricks[n]).Draw(g, (RectangleF)page.Bounds[n]);
			}
			finally {
				g.PageUnit = unit;
				g.PageScale = scale;
			}
		}
	}
}
