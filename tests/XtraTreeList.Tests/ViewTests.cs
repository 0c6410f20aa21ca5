/*
 * Drives TreeList through its layout, mouse, keyboard, drag-and-drop, editing, customization and
 * painting paths. InputTreeList feeds mouse, key and drag events to the protected handlers, Row
 * reads a row's layout after recalculating view info, and Center picks the middle of a layout
 * rectangle as the point to click. Click points come from the current ViewInfo, so the layout must
 * be recalculated after expanding or resizing before the next point is taken. CountInk measures
 * the drawn pixels in bitmaps made by DrawToBitmap.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;
using Xunit;

namespace XtraTreeList.Tests {
	public class ViewTests {
		/// <summary>
		/// A tree list that takes mouse clicks and keys as its window would pass them on.
		/// </summary>
		class InputTreeList : TreeList {
			/// <summary>
			/// The fixed 300 by 200 size gives every test the same layout, inside which coordinates
			/// such as (100, 190) fall.
			/// </summary>
			public InputTreeList(object dataSource) {
				Size = new Size(300, 200);
				DataSource = dataSource;
			}
			/// <summary>
			/// A press and a release at the same point make a single left click.
			/// </summary>
			public void Click(Point point) {
				MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0);
				OnMouseDown(e);
				OnMouseUp(e);
			}
			public void Key(Keys key) { OnKeyDown(new KeyEventArgs(key)); }
			/// <summary>
			/// Calls the handler's sort step directly, so modifier keys can be passed without a
			/// real header click.
			/// </summary>
			public void ClickHeader(TreeListColumn column, Keys modifiers) { Handler.SortColumn(column, modifiers); }
			/// <summary>
			/// Press, move with the button held (zero clicks) and release: the sequence that starts
			/// a node drag.
			/// </summary>
			public void Drag(Point from, Point to) {
				OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
				OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
				OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
			}
			/// <summary>
			/// Runs DragNodeOver first so the drop uses the target that step computed.
			/// </summary>
			public void Drop(TreeListNode node, Point point) {
				OnDragDrop(DragNodeOver(node, point));
			}
			/// <summary>
			/// DragEventArgs carries screen coordinates, so the client point is converted; Move and
			/// Copy are allowed, and the caller reads the chosen Effect from the returned args.
			/// </summary>
			public DragEventArgs DragNodeOver(TreeListNode node, Point point) {
				Point screen = PointToScreen(point);
				DragEventArgs e = new DragEventArgs(new DataObject(node), 0, screen.X, screen.Y, DragDropEffects.Move | DragDropEffects.Copy, DragDropEffects.None);
				OnDragOver(e);
				return e;
			}
			public void DragAway() { OnDragLeave(System.EventArgs.Empty); }
		}
		/// <summary>
		/// Integer centre of a rectangle; for Left 10, Top 20, Width 31 and Height 5 it gives (25,
		/// 22).
		/// </summary>
		static Point Center(Rectangle bounds) { return new Point(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2); }
		/// <summary>
		/// Clicks and expansion invalidate the layout, so it is recalculated before the visible row
		/// at the given index is read.
		/// </summary>
		static RowInfo Row(TreeList treeList, int index) {
			if(!treeList.ViewInfo.IsValid) treeList.ViewInfo.CalcViewInfo();
			return (RowInfo)treeList.ViewInfo.RowsInfo.Rows[index];
		}

		[Fact]
		public void HitInfoTellsButtonCellAndHeader() {
			using(TreeList treeList = new InputTreeList(Trees.Regions())) {
				RowInfo asia = Row(treeList, 0);
				// Row 0 is Asia; the hit on its expand button names that node.
				TreeListHitInfo hit = treeList.CalcHitInfo(Center(asia.ButtonBounds));
				Assert.Equal(HitInfoType.Button, hit.HitInfoType);
				Assert.Same(treeList.Nodes[0], hit.Node);
				hit = treeList.CalcHitInfo(Center(Row(treeList, 1)[treeList.Columns["People"]].Bounds));
				Assert.Equal(HitInfoType.Cell, hit.HitInfoType);
				Assert.Equal("Europe", hit.Node["Name"]);
				Assert.Same(treeList.Columns["People"], hit.Column);
				Rectangle header = treeList.ViewInfo.ColumnsInfo[treeList.Columns["Name"]].Bounds;
				hit = treeList.CalcHitInfo(Center(header));
				Assert.Equal(HitInfoType.Column, hit.HitInfoType);
				Assert.Same(treeList.Columns["Name"], hit.Column);
				// One pixel inside the header's right edge counts as the column's resize edge.
				Assert.Equal(HitInfoType.ColumnEdge, treeList.CalcHitInfo(new Point(header.Right - 1, header.Top + 2)).HitInfoType);
				// Near the bottom of the 200-pixel-high control, below the three collapsed roots,
				// nothing is hit.
				Assert.Equal(HitInfoType.Empty, treeList.CalcHitInfo(new Point(100, 190)).HitInfoType);
			}
		}

		[Fact]
		public void AClickOnTheCornerAboveTheIndicatorRaisesColumnButtonClick() {
			using(InputTreeList treeList = new InputTreeList(Trees.Regions())) {
				int clicks = 0;
				treeList.ColumnButtonClick += delegate { clicks++; };
				treeList.ViewInfo.CalcViewInfo();
				Rectangle panel = treeList.ViewInfo.ViewRects.ColumnPanel;
				// Two pixels in from the column panel's top-left corner is the corner above the
				// indicator column.
				treeList.Click(new Point(panel.Left + 2, panel.Top + 2));
				Assert.Equal(1, clicks);
			}
		}

		[Fact]
		public void ClicksExpandFocusAndSort() {
			using(InputTreeList treeList = new InputTreeList(Trees.Regions())) {
				// Clicking Asia's button expands it, so row 1 becomes China.
				treeList.Click(Center(Row(treeList, 0).ButtonBounds));
				Assert.True(treeList.Nodes[0].Expanded);
				Assert.Equal("China", Row(treeList, 1).Node["Name"]);
				treeList.Click(Center(Row(treeList, 1).ButtonBounds));
				Assert.Equal("Beijing", Row(treeList, 2).Node["Name"]);
				// Beijing, two levels down, is expected to have three indents.
				Assert.Equal(3, Row(treeList, 2).Indents.Count);
				// With ImmediateEditor off, a cell click only focuses the node and the column.
				treeList.OptionsBehavior.ImmediateEditor = false;
				treeList.Click(Center(Row(treeList, 3)[treeList.Columns["People"]].Bounds));
				Assert.Equal("Japan", treeList.FocusedNode["Name"]);
				Assert.Same(treeList.Columns["People"], treeList.FocusedColumn);
				Assert.Null(treeList.ActiveEditor);
				// A plain header click sorts that column ascending.
				treeList.Click(Center(treeList.ViewInfo.ColumnsInfo[treeList.Columns["Name"]].Bounds));
				Assert.Equal(SortOrder.Ascending, treeList.Columns["Name"].SortOrder);
				Assert.Equal("Asia(China(Beijing) Japan) Atlantis Europe(France)", Trees.Text(treeList.Nodes));
			}
		}

		[Fact]
		public void AShiftClickedHeaderSortsAfterTheSortedColumns() {
			using(InputTreeList treeList = new InputTreeList(Trees.Regions())) {
				// A plain click makes People the first sort column; Shift adds Name after it
				// instead of replacing it. The roots then order by People, so Asia comes last and
				// its children put Japan before China.
				treeList.ClickHeader(treeList.Columns["People"], Keys.None);
				treeList.ClickHeader(treeList.Columns["Name"], Keys.Shift);
				Assert.Same(treeList.Columns["People"], treeList.GetSortColumn(0));
				Assert.Same(treeList.Columns["Name"], treeList.GetSortColumn(1));
				Assert.Equal("Atlantis Europe(France) Asia(Japan China(Beijing))", Trees.Text(treeList.Nodes));
			}
		}

		[Fact]
		public void ARowDroppedOnAnotherMovesUnderIt() {
			DataTable table = Trees.Regions();
			using(InputTreeList treeList = new InputTreeList(table)) {
				string dragged = null;
				treeList.OptionsBehavior.DragNodes = true;
				treeList.AfterDragNode += delegate(object sender, NodeEventArgs e) { dragged = (string)e.Node["Name"]; };
				// Dropping Europe on the centre of Asia's row makes it Asia's last child; the
				// bound table follows, and Europe's row 4 gets Asia's key 1 as ParentID.
				treeList.Drop(treeList.Nodes[1], Center(Row(treeList, 0).Bounds));
				Assert.Equal("Asia(China(Beijing) Japan Europe(France)) Atlantis", Trees.Text(treeList.Nodes));
				Assert.Equal("Europe", dragged);
				Assert.Equal(1, table.Rows[4]["ParentID"]);
			}
		}

		[Fact]
		public void TheFocusedRowDroppedOntoAClosedRowKeepsTheFocusAsItShows() {
			using(InputTreeList treeList = new InputTreeList(Trees.Regions())) {
				treeList.OptionsBehavior.DragNodes = true;
				treeList.FocusedNode = treeList.Nodes[1];
				// Dropping the focused Europe onto collapsed Asia expands Asia, so Europe now
				// shows in row 3 after China and Japan and keeps the focus.
				treeList.Drop(treeList.Nodes[1], Center(Row(treeList, 0).Bounds));
				Assert.Equal(3, treeList.FocusedRowIndex);
				// Up moves to Japan, and row 3 must no longer be drawn as focused.
				treeList.Key(Keys.Up);
				Assert.Equal("Japan", treeList.FocusedNode["Name"]);
				Assert.False(Row(treeList, 3).Focused);
			}
		}

		[Fact]
		public void ARowOfAnotherTreeListIsNotDroppedAndALeftTreeListDropsItsArrow() {
			using(InputTreeList source = new InputTreeList(Trees.Regions()))
			using(InputTreeList target = new InputTreeList(Trees.Regions())) {
				source.OptionsBehavior.DragNodes = true;
				target.OptionsBehavior.DragNodes = true;
				// A node from another tree list gets no effect over this one, while a node over
				// its own list is moved.
				Assert.Equal(DragDropEffects.None, target.DragNodeOver(source.Nodes[1], Center(Row(target, 0).Bounds)).Effect);
				Assert.Equal(DragDropEffects.Move, source.DragNodeOver(source.Nodes[1], Center(Row(source, 0).Bounds)).Effect);
				// Leaving the control clears the drop node, so no insert arrow stays behind.
				source.DragAway();
				Assert.Null(source.Handler.DropNode);
			}
		}

		[Fact]
		public void ANodeThatBeforeDragNodeRefusesIsNotDragged() {
			using(InputTreeList treeList = new InputTreeList(Trees.Regions())) {
				string asked = null;
				treeList.OptionsBehavior.DragNodes = true;
				// Refusing in BeforeDragNode stops the drag, so the order stays as loaded.
				treeList.BeforeDragNode += delegate(object sender, BeforeDragNodeEventArgs e) { asked = (string)e.Node["Name"]; e.CanDrag = false; };
				Point point = Center(Row(treeList, 1).Bounds);
				treeList.Drag(point, new Point(point.X, point.Y - 20));
				Assert.Equal("Europe", asked);
				Assert.Equal("Asia(China(Beijing) Japan) Europe(France) Atlantis", Trees.Text(treeList.Nodes));
			}
		}

		[Fact]
		public void KeysMoveTheFocusAndExpand() {
			using(InputTreeList treeList = new InputTreeList(Trees.Regions())) {
				// Down from the first focused row, Asia, reaches Europe in the Name column.
				treeList.Key(Keys.Down);
				Assert.Equal("Europe", treeList.FocusedNode["Name"]);
				Assert.Same(treeList.Columns["Name"], treeList.FocusedColumn);
				// Add expands Europe, Right moves to the People column, and Subtract later
				// collapses Europe again, leaving the three roots visible.
				treeList.Key(Keys.Add);
				treeList.Key(Keys.Down);
				Assert.Equal("France", treeList.FocusedNode["Name"]);
				treeList.Key(Keys.Right);
				Assert.Same(treeList.Columns["People"], treeList.FocusedColumn);
				treeList.Key(Keys.Up);
				treeList.Key(Keys.Subtract);
				Assert.Equal(3, treeList.VisibleNodesCount);
			}
		}

		[Fact]
		public void EditorPostsItsValueIntoTheRow() {
			DataTable table = Trees.Regions();
			using(InputTreeList treeList = new InputTreeList(table)) {
				string changing = null, changed = null;
				// CellValueChanging reports the text while it is typed; CellValueChanged fires
				// only once the value is saved.
				treeList.CellValueChanging += delegate(object sender, CellValueChangedEventArgs e) { changing = (string)e.Value; };
				treeList.CellValueChanged += delegate(object sender, CellValueChangedEventArgs e) { changed = (string)e.Value; };
				// A click on Europe's Name cell opens a text editor straight away.
				treeList.Click(Center(Row(treeList, 1)[treeList.Columns["Name"]].Bounds));
				TextEdit editor = Assert.IsType<TextEdit>(treeList.ActiveEditor);
				Assert.Equal(TreeListState.Editing, treeList.State);
				Assert.Equal("Europe", editor.TextBox.Text);
				editor.TextBox.Text = "Europa";
				Assert.Equal("Europa", changing);
				// Closing the editor posts the value into the bound row.
				treeList.CloseEditor();
				Assert.Null(treeList.ActiveEditor);
				Assert.Equal("Europa", changed);
				Assert.Equal("Europa", table.Rows[4]["Name"]);
				// HideEditor drops the edit value, so the row keeps Europa.
				treeList.ShowEditor();
				treeList.ActiveEditor.EditValue = "Nowhere";
				treeList.HideEditor();
				Assert.Equal("Europa", table.Rows[4]["Name"]);
			}
		}

		[Fact]
		public void NoEditorOpensOnACellTheIndentLeavesNoRoomIn() {
			using(TreeList treeList = Trees.Unbound()) {
				treeList.Size = new Size(300, 200);
				// With AutoWidth off the 20-pixel width stands, and with the lines turned off
				// nothing else takes part of the cell.
				treeList.OptionsView.AutoWidth = false;
				treeList.OptionsView.ShowHorzLines = false;
				treeList.OptionsView.ShowVertLines = false;
				treeList.Columns[0].Width = 20;
				treeList.ExpandAll();
				// The indent of a child node fills the narrow Name cell, so ShowEditor opens
				// nothing.
				treeList.FocusedNode = treeList.Nodes[0].Nodes[0];
				treeList.ShowEditor();
				Assert.Null(treeList.ActiveEditor);
			}
		}

		[Fact]
		public void TheIndicatorShowsThePencilOnlyWhileTheEditorIsOpen() {
			using(InputTreeList treeList = new InputTreeList(Trees.Regions())) {
				treeList.Click(Center(Row(treeList, 1)[treeList.Columns["Name"]].Bounds));
				// The indicator image index is 1 while the editor is open and returns to 0 once it
				// is hidden.
				Assert.Equal(1, Row(treeList, 1).IndicatorInfo.ImageIndex);
				treeList.HideEditor();
				Assert.Equal(0, Row(treeList, 1).IndicatorInfo.ImageIndex);
			}
		}

		[Fact]
		public void AnInvalidValueRaisesOneEventAndKeepsTheEditor() {
			using(Form form = new Form())
			using(TextBox other = new TextBox())
			using(InputTreeList treeList = new InputTreeList(Trees.Regions())) {
				// The form is shown so that the focus can really move to the other text box.
				form.Controls.Add(treeList);
				form.Controls.Add(other);
				form.Show();
				int events = 0;
				// The handler's focus move stands in for an error box of its own.
				treeList.InvalidValueException += delegate(object sender, InvalidValueExceptionEventArgs e) {
					events++;
					other.Focus();
					e.ExceptionMode = ExceptionMode.NoAction;
				};
				// People holds numbers, so the text abc fails validation when the editor closes.
				treeList.Click(Center(Row(treeList, 0)[treeList.Columns["People"]].Bounds));
				((TextEdit)treeList.ActiveEditor).TextBox.Text = "abc";
				// CloseEditor throws HideException; the handler's focus move must not raise the
				// event a second time, and the editor stays open with the bad text.
				Assert.Throws<HideException>(delegate { treeList.CloseEditor(); });
				Assert.Equal(1, events);
				Assert.Equal("abc", ((TextEdit)treeList.ActiveEditor).TextBox.Text);
			}
		}

		[Fact]
		public void CustomizationFormListsTheHiddenColumns() {
			using(Form form = new Form())
			using(TreeList treeList = new InputTreeList(Trees.Regions())) {
				form.Controls.Add(treeList);
				form.Show();
				int hidden = 0;
				treeList.HideCustomizationForm += delegate { hidden++; };
				// Hiding People puts it in the customization list, the form's first control;
				// showing the column again empties that list.
				treeList.Columns["People"].VisibleIndex = -1;
				treeList.ShowCustomization();
				ListBoxControl listBox = (ListBoxControl)treeList.CustomizationForm.Controls[0];
				Assert.Same(treeList.Columns["People"], Assert.Single(listBox.Items));
				treeList.Columns["People"].VisibleIndex = 0;
				Assert.Equal(0, listBox.Items.Count);
				// Destroying the form clears CustomizationForm and raises HideCustomizationForm
				// once.
				treeList.DestroyCustomization();
				Assert.Null(treeList.CustomizationForm);
				Assert.Equal(1, hidden);
			}
		}

		[Fact]
		public void TheCustomizationFormOpensWhereItWasMovedAndSized() {
			using(Form form = new Form())
			using(TreeList treeList = new InputTreeList(Trees.Regions())) {
				form.Controls.Add(treeList);
				form.Show();
				treeList.ShowCustomization();
				Rectangle bounds = new Rectangle(150, 120, 260, 180);
				// Moving or resizing the form is kept in CustomizationFormBounds and reused when
				// the form is shown again.
				treeList.CustomizationForm.Bounds = bounds;
				Assert.Equal(bounds, treeList.CustomizationFormBounds);
				treeList.DestroyCustomization();
				treeList.ShowCustomization();
				Assert.Equal(bounds, treeList.CustomizationForm.Bounds);
			}
		}

		[Fact]
		public void BestFitFromTheColumnMenuFitsTheColumnToItsTexts() {
			using(TreeList treeList = new InputTreeList(Trees.Regions())) {
				// With AutoWidth off the 250-pixel width stands, so best fit has to shrink it to
				// the names.
				treeList.OptionsView.AutoWidth = false;
				treeList.Columns["Name"].Width = 250;
				TreeListColumnMenu menu = new TreeListColumnMenu(treeList, treeList.Columns["Name"]);
				// The item at index 5 is the menu's best-fit command; the fitted width must lie
				// between 60 and 150.
				menu.ClickItem(menu.Items[5]);
				Assert.InRange(treeList.Columns["Name"].Width, 60, 150);
			}
		}

		[Fact]
		public void PaintedTreeShowsItsRowsAndFooter() {
			using(TreeList treeList = new InputTreeList(Trees.Regions())) {
				treeList.OptionsView.ShowSummaryFooter = true;
				treeList.Columns["People"].SummaryFooter = SummaryItemType.Sum;
				int drawnCells = 0;
				// Counts the CustomDrawNodeCell calls, one per painted cell; six are expected.
				treeList.CustomDrawNodeCell += delegate { drawnCells++; };
				using(Bitmap bitmap = new Bitmap(300, 200)) {
					treeList.DrawToBitmap(bitmap, new Rectangle(0, 0, 300, 200));
					Assert.Equal(6, drawnCells);
					// Europe's name and the summary footer must leave ink, while the rows area
					// below the third row, past its leftmost 20 pixels, must stay blank.
					Assert.True(CountInk(bitmap, Row(treeList, 1)[treeList.Columns["Name"]].CellValueRect) > 0);
					Assert.True(CountInk(bitmap, treeList.ViewInfo.ViewRects.Footer) > 0);
					Rectangle rows = treeList.ViewInfo.ViewRects.Rows;
					Assert.Equal(0, CountInk(bitmap, Rectangle.FromLTRB(rows.Left + 20, Row(treeList, 2).Bounds.Bottom + 2, rows.Right, rows.Bottom)));
				}
			}
		}

		[Fact]
		public void TheAreaBelowTheRowImagesTakesTheRowBackground() {
			using(ImageList images = new ImageList())
			using(TreeList treeList = new InputTreeList(Trees.Regions())) {
				// With both image lists set and a preview line, the row is taller than its images;
				// the pixel just above the row bottom, under the state image, must carry the row's
				// back color.
				treeList.StateImageList = images;
				treeList.SelectImageList = images;
				treeList.OptionsView.ShowPreview = true;
				treeList.PreviewFieldName = "Name";
				using(Bitmap bitmap = new Bitmap(300, 200)) {
					// Clearing to red first makes any pixel the tree leaves unpainted show up.
					using(Graphics g = Graphics.FromImage(bitmap)) g.Clear(Color.Red);
					treeList.DrawToBitmap(bitmap, new Rectangle(0, 0, 300, 200));
					RowInfo row = Row(treeList, 1);
					Assert.True(row.PreviewBounds.Height > 0);
					Assert.Equal(row.PaintAppearance.GetBackColor().ToArgb(), bitmap.GetPixel(row.StateImageBounds.Left + 2, row.Bounds.Bottom - 3).ToArgb());
				}
			}
		}
		/// <summary>
		/// Counts the pixels in bounds that differ from the pixel two in from its bottom-right
		/// corner, which is taken as the background; a blank area returns 0.
		/// </summary>
		internal static int CountInk(Bitmap bitmap, Rectangle bounds) {
			int count = 0;
			Color background = bitmap.GetPixel(bounds.Right - 2, bounds.Bottom - 2);
			for(int x = bounds.Left; x < bounds.Right; x++)
				for(int y = bounds.Top; y < bounds.Bottom; y++)
					if(bitmap.GetPixel(x, y) != background) count++;
			return count;
		}
	}
}
