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

	public class Page {
		ArrayList bricks = new ArrayList(), bounds = new ArrayList();
		public int BrickCount { get { return bricks.Count; } }
		public IBrick GetBrick(int index) { return (IBrick)bricks[index]; }
		/// <summary>The bounds on the page, margins included.</summary>
		public RectangleF GetBrickBounds(int index) { return (RectangleF)bounds[index]; }
		internal void Add(IBrick brick, RectangleF rect) {
			bricks.Add(brick);
			bounds.Add(rect);
		}
	}

	public class PrintingSystem {
		public const string DetailHeader = "DetailHeader", Detail = "Detail", DetailFooter = "DetailFooter";

		class AreaGraphics : IBrickGraphics {
			public ArrayList Bricks = new ArrayList(), Bounds = new ArrayList();
			public void DrawBrick(IBrick brick, RectangleF rect) {
				Bricks.Add(brick);
				Bounds.Add(rect);
			}
			public float Height {
				get {
					float height = 0;
					foreach(RectangleF r in Bounds) height = Math.Max(height, r.Bottom);
					return height;
				}
			}
		}

		ArrayList pages = new ArrayList();
		SizeF pageSize = new SizeF(2550, 3300);
		float margin = 300;
		public SizeF PageSize { get { return pageSize; } set { pageSize = value; } }
		public float Margin { get { return margin; } set { margin = value; } }
		public ArrayList Pages { get { return pages; } }
		public void CreateDocument(IPrintable printable) {
			AreaGraphics header = new AreaGraphics(), body = new AreaGraphics(), footer = new AreaGraphics();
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
		void Paginate(AreaGraphics header, AreaGraphics body) {
			pages.Clear();
			float top = float.MaxValue, shift = 0, space = pageSize.Height - 2 * margin - header.Height;
			Page page = null;
			foreach(int index in SortByTop(body)) {
				RectangleF r = (RectangleF)body.Bounds[index];
				if(page == null || r.Top != top && BandBottom(body, r.Top) - shift > space) {
					page = NewPage(header);
					shift = r.Top;
				}
				top = r.Top;
				r.Offset(margin, margin + header.Height - shift);
				page.Add((IBrick)body.Bricks[index], r);
			}
			if(page == null) NewPage(header);
		}
		Page NewPage(AreaGraphics header) {
			Page page = new Page();
			for(int n = 0; n < header.Bricks.Count; n++) {
				RectangleF r = (RectangleF)header.Bounds[n];
				r.Offset(margin, margin);
				page.Add((IBrick)header.Bricks[n], r);
			}
			pages.Add(page);
			return page;
		}
		static int[] SortByTop(AreaGraphics area) {
			int[] indexes = new int[area.Bricks.Count];
			for(int n = 0; n < indexes.Length; n++) indexes[n] = n;
			Array.Sort(indexes, delegate(int a, int b) {
				int result = ((RectangleF)area.Bounds[a]).Top.CompareTo(((RectangleF)area.Bounds[b]).Top);
				return result != 0 ? result : a.CompareTo(b);
			});
			return indexes;
		}
		static float BandBottom(AreaGraphics area, float top) {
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
				for(int n = 0; n < page.BrickCount; n++) page.GetBrick(n).Draw(g, page.GetBrickBounds(n));
			}
			finally {
				g.PageUnit = unit;
				g.PageScale = scale;
			}
		}
	}
}
