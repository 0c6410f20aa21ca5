using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList {
	public partial class TreeList {
		#region Painting
		protected override void OnPaintBackground(PaintEventArgs e) { }
		/// <summary>
		/// The view info is laid out again first when it was made invalid.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e) {
			if(!ViewInfo.IsValid) UpdateLayout();
			if(!ViewInfo.IsValid) ViewInfo.CalcViewInfo();
			using(GraphicsCache cache = new GraphicsCache(e.Graphics)) Painter.Draw(cache);
			base.OnPaint(e);
		}
		protected override void OnResize(EventArgs e) {
			base.OnResize(e);
			if(viewInfo != null) LayoutChanged();
		}
		protected override void OnHandleCreated(EventArgs e) {
			base.OnHandleCreated(e);
			GetToolTipController().AddClientControl(this);
			LayoutChanged();
		}
		protected override void OnGotFocus(EventArgs e) {
			base.OnGotFocus(e);
			UpdateFocusedNode();
		}
		protected override void OnLostFocus(EventArgs e) {
			base.OnLostFocus(e);
			UpdateFocusedNode();
		}
		#endregion
		#region Mouse and keyboard
		const int WM_LBUTTONDOWN = 0x201, WM_RBUTTONDOWN = 0x204;
		internal bool MouseIn { get { return mouseIn; } }
		/// <summary>
		/// A click closes the editor before the tree list takes the focus from it, so that its
		/// value is posted and not dropped with the focus; a value that must be corrected keeps
		/// the editor and the click goes no further.
		/// </summary>
		protected override void WndProc(ref Message m) {
			if((m.Msg == WM_LBUTTONDOWN || m.Msg == WM_RBUTTONDOWN) && ActiveEditor != null) {
				try {
					CloseEditor();
				}
				catch(HideException) {
					return;
				}
			}
			base.WndProc(ref m);
		}
		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);
			Handler.OnMouseDown(e);
		}
		protected override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove(e);
			Handler.OnMouseMove(e);
		}
		protected override void OnMouseUp(MouseEventArgs e) {
			base.OnMouseUp(e);
			Handler.OnMouseUp(GetMouseUpEventArgs(e));
		}
		protected override void OnDragOver(DragEventArgs e) {
			base.OnDragOver(e);
			Handler.OnDragOver(e);
		}
		protected override void OnDragDrop(DragEventArgs e) {
			base.OnDragDrop(e);
			Handler.OnDragDrop(e);
		}
		protected override void OnDragLeave(EventArgs e) {
			base.OnDragLeave(e);
			Handler.OnDragLeave(e);
		}
		protected override void OnMouseEnter(EventArgs e) {
			base.OnMouseEnter(e);
			mouseIn = true;
		}
		protected override void OnMouseLeave(EventArgs e) {
			base.OnMouseLeave(e);
			mouseIn = false;
			Handler.SetMouseOverColumn(null);
		}
		protected override void OnMouseWheel(MouseEventArgs e) {
			base.OnMouseWheel(e);
			try {
				TopVisibleNodeIndex -= Math.Sign(e.Delta) * SystemInformation.MouseWheelScrollLines;
			}
			catch(HideException) { }
		}
		protected override void OnKeyDown(KeyEventArgs e) {
			base.OnKeyDown(e);
			if(!e.Handled) Handler.OnKeyDown(e);
		}
		#endregion
		#region Customization
		/// <summary>
		/// Shows the customization form with the hidden columns, where the saved bounds or the
		/// parent's bottom-right corner place it.
		/// </summary>
		public void ShowCustomization() {
			ShowCustomization(TreeListCustomizationForm.DefaultFormLocation);
		}
		public void ShowCustomization(Point location) {
			if(customizationForm == null) {
				customizationForm = CreateCustomizationForm();
				customizationForm.Owner = FindForm();
				customizationForm.FormClosing += new FormClosingEventHandler(OnCustomizationFormClosing);
				RaiseShowCustomizationForm();
			}
			customizationForm.ShowCustomization(location);
		}
		protected virtual TreeListCustomizationForm CreateCustomizationForm() { return new TreeListCustomizationForm(this, Handler); }
		/// <summary>
		/// Closing the form by its caption button destroys it as DestroyCustomization does.
		/// </summary>
		void OnCustomizationFormClosing(object sender, FormClosingEventArgs e) {
			if(sender != customizationForm || e.CloseReason != CloseReason.UserClosing) return;
			e.Cancel = true;
			BeginInvoke(new MethodInvoker(DestroyCustomization));
		}
		#endregion
		#region Menus
		internal void ShowColumnMenu(TreeListColumn column, Point point) {
			if(OptionsMenu.EnableColumnMenu) DoShowTreeListMenu(new TreeListColumnMenu(this, column), point);
		}
		internal void ShowFooterMenu(TreeListColumn column, Point point) {
			if(OptionsMenu.EnableFooterMenu) DoShowTreeListMenu(new TreeListFooterMenu(this, column), point);
		}
		#endregion
		#region Tool tips
		/// <summary>
		/// A header tells its caption, and a cell its text when the cell cuts it off.
		/// </summary>
		internal ToolTipControlInfo GetToolTipInfo(Point point) {
			TreeListHitInfo hit = CalcHitInfo(point);
			if(hit.HitInfoType == HitInfoType.Column) return new ToolTipControlInfo(hit.Column, hit.Column.Caption);
			RowInfo row = hit.HitInfoType == HitInfoType.Cell ? ViewInfo.RowsInfo[hit.Node] : null;
			CellInfo cell = row == null ? null : row[hit.Column];
			if(cell == null) return null;
			string text = InternalGetNodeDisplayText(hit.Node, hit.Column);
			using(Graphics g = CreateGraphics())
				if(cell.PaintAppearance.CalcTextSize(g, text, 0).Width <= cell.CellValueRect.Width - CellInfo.CellTextIndent * 2) return null;
			return new ToolTipControlInfo(cell.Bounds, text);
		}
		#endregion
		#region Cell values
		/// <summary>
		/// The node's value for the column as the GetNodeDisplayValue handlers give it.
		/// </summary>
		internal object InternalGetNodeDisplayValue(TreeListNode node, TreeListColumn column) {
			GetNodeDisplayValueEventArgs e = new GetNodeDisplayValueEventArgs(column, node, node[column]);
			RaiseGetNodeDisplayValue(e);
			return e.Value;
		}
		internal string InternalGetNodeDisplayText(TreeListNode node, TreeListColumn column) {
			return GetColumnEdit(column).GetDisplayText(InternalGetNodeDisplayValue(node, column));
		}
		/// <summary>
		/// The node's automatic height, worked out once until the auto heights are cleared.
		/// </summary>
		internal int GetAutoHeight(TreeListNode node, Func<TreeListNode, int> calcHeight) {
			if(!autoHeights.ContainsKey(node)) autoHeights[node] = calcHeight(node);
			return (int)autoHeights[node];
		}
		/// <summary>
		/// The kind of summary and its value, e.g. "Sum=120", as the footers show them; nothing
		/// without a value.
		/// </summary>
		internal static string GetSummaryText(SummaryItemType itemType, object value) {
			return itemType == SummaryItemType.None || value == null || value is DBNull ? string.Empty : string.Format("{0}={1}", itemType, value);
		}
		#endregion
	}
}
