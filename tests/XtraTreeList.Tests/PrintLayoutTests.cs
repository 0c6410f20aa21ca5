/*
 * Tests printing and layout saving of a bound TreeList. RecordingItem is a custom editor whose
 * painter records every display text it draws. That shows which rows a printed page holds and in
 * what order. Other tests render the printed page into a bitmap to check row colors and text
 * clipping. They also save a layout through XmlXtraSerializer and load it into a new control with
 * a newer LayoutVersion.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.Utils.Serializing;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraPrinting;
using DevExpress.XtraTreeList;
using Xunit;

namespace XtraTreeList.Tests {
	public class PrintLayoutTests {
		/// <summary>
		/// Keeps the texts its painter draws.
		/// </summary>
		class RecordingItem : RepositoryItem {
			public List<string> Texts = new List<string>();
			public override BaseEditPainter CreatePainter() { return new Painter(this); }
			class Painter : BaseEditPainter {
				RecordingItem item;
				public Painter(RecordingItem item) { this.item = item; }
				/// <summary>
				/// The text is recorded before the base painter draws, so each drawn cell adds one
				/// entry in drawing order.
				/// </summary>
				public override void Draw(ControlGraphicsInfoArgs info) {
					item.Texts.Add(((BaseEditViewInfo)info.ViewInfo).DisplayText);
					base.Draw(info);
				}
			}
		}

		[Fact]
		public void APrintedPageHoldsTheVisibleRowsInOrder() {
			using(TreeList treeList = Trees.Bound(Trees.Regions())) {
				RecordingItem item = new RecordingItem();
				string previews = "";
				// Name cells are now painted by RecordingItem's painter.
				treeList.Columns["Name"].ColumnEdit = item;
				treeList.OptionsView.ShowPreview = true;
				treeList.GetPrintPreviewText += delegate(object sender, GetPreviewTextEventArgs e) { previews += e.Node["Name"] + " "; };
				// Only Asia is expanded, so Beijing and France are not printed.
				treeList.Nodes[0].Expanded = true;
				PrintingSystem ps = new PrintingSystem();
				ps.CreateDocument(treeList);
				Assert.Single(ps.Pages);
				using(Bitmap page = new Bitmap(850, 1100))
				using(Graphics g = Graphics.FromImage(page)) ps.Draw(g, 0);
				Assert.Equal(new[] { "Asia", "China", "Japan", "Europe", "Atlantis" }, item.Texts);
				Assert.Equal("Asia China Japan Europe Atlantis ", previews);
			}
		}

		[Fact]
		public void PrintedCellsHaveTheirBackgroundAndTheirTextsStayInTheirBands() {
			System.Data.DataTable table = Trees.Regions();
			table.Rows[4]["Name"] = "Europe and all the lands around it";
			using(TreeList treeList = Trees.Bound(table)) {
				// People becomes the first column. UsePrintStyles makes the printed rows use
				// AppearancePrint's lime background.
				treeList.Columns["People"].VisibleIndex = 0;
				treeList.OptionsPrint.UsePrintStyles = true;
				treeList.AppearancePrint.Row.BackColor = Color.Lime;
				PrintingSystem ps = new PrintingSystem();
				ps.CreateDocument(treeList);
				using(Bitmap page = new Bitmap(850, 1100)) {
					using(Graphics g = Graphics.FromImage(page)) {
						g.Clear(Color.White);
						ps.Draw(g, 0);
					}
					// The page's margin is 96 pixels; a row is more than 10 pixels high.
					int lime = 0, peopleRight = 96 + treeList.Columns["People"].VisibleWidth, right = peopleRight + treeList.Columns["Name"].VisibleWidth;
					// Counts lime pixels 3 pixels inside the People column's right edge, from the
					// top margin down to y = 400.
					for(int y = 96; y < 400; y++) if(page.GetPixel(peopleRight - 3, y).ToArgb() == Color.Lime.ToArgb()) lime++;
					Assert.True(lime > 3 * 10, lime.ToString());
					// The long Europe name must leave no ink past the Name column's right edge.
					Assert.Equal(0, ViewTests.CountInk(page, Rectangle.FromLTRB(right + 3, 96, 850, 400)));
					// The first cell's text area must hold some ink.
					Assert.True(ViewTests.CountInk(page, new Rectangle(97, 99, 60, 10)) > 0);
				}
			}
		}

		[Fact]
		public void ASavedLayoutComesBackOnANewControl() {
			MemoryStream stream = new MemoryStream();
			using(TreeList treeList = Trees.Bound(Trees.Regions())) {
				// Version "1" is saved with the layout; the loading control has version "2".
				treeList.LayoutVersion = "1";
				treeList.OptionsView.AutoWidth = false;
				treeList.Columns["People"].VisibleIndex = 0;
				treeList.Columns["People"].Width = 140;
				treeList.Columns["People"].SortOrder = SortOrder.Ascending;
				// Hides Name, so the loaded control shows only People.
				treeList.Columns["Name"].VisibleIndex = -1;
				new XmlXtraSerializer().SerializeObject(treeList, stream, "TreeList");
			}
			using(TreeList treeList = Trees.Bound(Trees.Regions())) {
				string events = "";
				treeList.LayoutVersion = "2";
				treeList.BeforeLoadLayout += delegate(object sender, DevExpress.Utils.LayoutAllowEventArgs e) { events += "before " + e.PreviousVersion; };
				treeList.LayoutUpgrade += delegate(object sender, DevExpress.Utils.LayoutUpgradeEventArgs e) { events += ", upgrade " + e.PreviousVersion; };
				stream.Position = 0;
				new XmlXtraSerializer().DeserializeObject(treeList, stream, "TreeList");
				// The differing versions raise BeforeLoadLayout and then LayoutUpgrade, both with
				// the saved version, and the control keeps its own "2".
				Assert.Equal("before 1, upgrade 1", events);
				Assert.Equal("2", treeList.LayoutVersion);
				Assert.False(treeList.OptionsView.AutoWidth);
				Assert.Equal(1, treeList.VisibleColumnCount);
				Assert.Same(treeList.Columns["People"], treeList.GetColumnByVisibleIndex(0));
				Assert.Equal(140, treeList.Columns["People"].Width);
				// The loaded ascending sort on People orders roots and children alike, so Japan
				// now comes before China.
				Assert.Equal("Atlantis Europe(France) Asia(Japan China(Beijing))", Trees.Text(treeList.Nodes));
			}
		}
	}
}
