/*
 * Holds the TreeList's layout, scrolling, focus, style and in-place editing members. Most setters
 * clamp the incoming value, return early when nothing changes, and then call LayoutChanged or an
 * internal setter, so repeated assignments do no extra work. Row and node counts are cached and
 * recalculated when the cache falls below Nodes.Count. Editing goes from ShowEditor through
 * ActivateEditor to ContainerHelper; PostEditor writes the editor's value into Data for the
 * focused node and column, and HideEditorCore deactivates the editor and returns the control to
 * its regular state. Style and appearance handlers mark the view info's caches dirty before
 * relayout.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Handler;
using DevExpress.XtraTreeList.ViewInfo;
using DevExpress.XtraTreeList.Painter;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraPrinting;
using DXAppearance = DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Events;
using DevExpress.XtraTreeList.Helpers;
using DevExpress.XtraTreeList.Scrolling;
using DevExpress.XtraTreeList.Blending;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Printing;
using DevExpress.Utils.About;
using DevExpress.Utils;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraTreeList.Localization;
using DevExpress.Utils.Serializing;
using DevExpress.Utils.Paint;
using ErrorIcon = DevExpress.XtraEditors.Controls.ErrorIcon;

#pragma warning disable 1591

namespace DevExpress.XtraTreeList {
public partial class TreeList : EditorContainer, IPrintable, IXtraSerializable, INavigatableControl, IToolTipControlClient, IAppearanceOwner, DevExpress.LookAndFeel.ISupportLookAndFeel, DevExpress.Utils.Menu.IDXManagerPopupMenu {
	/// <summary>
	/// Starts at 3, matching the DefaultValue attribute; the setter keeps it between 1 and 100.
	/// </summary>
	int horzScrollStep = 3;
	[DefaultValue(ScrollVisibility.Auto), Localizable(true), XtraSerializableProperty(), Category("Layout")]
	public ScrollVisibility VertScrollVisibility {
		get { return vertScrollVisibility; }
		set {
			// The equality guard avoids a relayout when the same visibility is assigned again.
			if(VertScrollVisibility == value) return;
			vertScrollVisibility = value; 
			LayoutChanged();
		}
	}
	[DefaultValue(3), XtraSerializableProperty(), Category("Behavior")]
	public int HorzScrollStep {
		get { return horzScrollStep; }
		set {
			// Clamps before comparing, so 0 becomes 1, 250 becomes 100 and 5 stays 5; assigning
			// 250 when the step is already 100 does nothing.
			value = Math.Min(100, Math.Max(value, 1));
			if (HorzScrollStep == value) return;
			horzScrollStep = value;
			LayoutChanged();
		}
	}
	/// <summary>
	/// While this counter is nonzero, SortedColumnCount counts the columns whose SortOrder is not
	/// None instead of reading SortedColumns.
	/// </summary>
	int lockSort = 0;
	[Browsable(false)]
	public int SortedColumnCount {
		get { 
			if(lockSort != 0) { 
				int result = 0;
				foreach(TreeListColumn col in Columns) {
					if(col.SortOrder != SortOrder.None) result++;
				}					
				return result;
			}
			return SortedColumns.Count; 
		}
	}
	[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public TreeListNode FocusedNode { 
		get { 
			// Resolves the focused node lazily: if only the row index is known, the node at that
			// visible index becomes the focused node before it is returned.
			if(focusedNode == null && FocusedRowIndex != -1) 
				SetFocusedNodeCore(GetNodeByVisibleIndex(FocusedRowIndex));
			return focusedNode; 
		}
		// The comparison goes through the getter, so a pending lazy resolution happens before
		// SetFocusedNode is considered.
		set { if(FocusedNode != value) SetFocusedNode(value); }
	}
	bool viewInfoIsDirty = false;
	Rectangle customizationFormBounds = Rectangle.Empty;
	/// <summary>
	/// Follows the ShouldSerialize naming pattern that designer serialization looks for, so empty
	/// bounds are not written out.
	/// </summary>
	private bool ShouldSerializeCustomizationFormBounds() {
		return this.CustomizationFormBounds != Rectangle.Empty;
	}
	[XtraSerializableProperty(), Browsable(false)]
	public Rectangle CustomizationFormBounds {
		get { return customizationFormBounds; }
		set {
			// The bounds are normalized before the comparison, and empty bounds are stored but not
			// pushed to an open customization form.
			value = TreeListCustomizationForm.CheckCustomizationFormBounds(value);
			if(CustomizationFormBounds == value) return;
			customizationFormBounds = value;
			if(CustomizationForm != null && !value.IsEmpty) {
				CustomizationForm.Bounds = this.CustomizationFormBounds;
			}
		}
	}
	protected internal Data.TreeListData Data { 
		get { return data; } 
		set { 
			// Disposes the current data object before the field is replaced.
			if(Data != null) Data.Dispose(); 
			data = value; 
		} 
	}
	protected CurrencyManager CurrencyManager {
		get { return currencyManager; }
		set {
			if(CurrencyManager == value) return;
			// Unsubscribes from the old manager before subscribing to the new one, so the handlers
			// are not left attached to a manager the control no longer uses.
			if (CurrencyManager != null) {
				CurrencyManager.PositionChanged -= new EventHandler(CurrencyManager_PositionChanged);
				CurrencyManager.ItemChanged -= new ItemChangedEventHandler(CurrencyManager_ItemChanged);
			}
			currencyManager = value;            
			if(CurrencyManager != null) {
				CurrencyManager.PositionChanged += new EventHandler(CurrencyManager_PositionChanged);
				CurrencyManager.ItemChanged += new ItemChangedEventHandler(CurrencyManager_ItemChanged);
			}
		}
	}
	protected int Position {
		get {
			// Returns -1 when no currency manager is bound.
			if(CurrencyManager == null) return -1; 
			return CurrencyManager.Position;
		}
		set {
			if(CurrencyManager == null) return;
			// Clamps into the range -1 to List.Count - 1; with 5 items, 9 becomes 4, and with an
			// empty list every value becomes -1.
			if(value < -1) value = -1;
			if(value > CurrencyManager.List.Count - 1) value = CurrencyManager.List.Count - 1;
			if(CurrencyManager.Position == value) return;
			CurrencyManager.Position = value;
		}
	}
	internal ScrollInfo ScrollInfo { get { return scrollInfo; } }
	internal bool IsCellPrinting {
		get { return printer != null && printer.isPrinting; }
	}
	[Browsable(false)]
	public virtual bool HasFocus {
		get {
			// Reports focus when the control contains focus, when the container helper holds its
			// internal focus lock, or when the active editor contains focus.
			if(ContainsFocus || ContainerHelper.InternalFocusLock != 0) return true;
			if(ActiveEditor != null && ActiveEditor.EditorContainsFocus) return true;
			return false;
		}
	}
	int leftCoord = 0;
	[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public int LeftCoord {
		get { return leftCoord; }
		set {
			// The upper bound is applied first and the lower bound last, so the stored offset is
			// never negative.
			if(value > viewInfo.ViewRects.ColumnTotalWidth) value = viewInfo.ViewRects.ColumnTotalWidth;
			if(value < 0) value = 0;
			if(LeftCoord != value) {
				leftCoord = value;
				DoLeftCoordChanged();
			}
		}
	}
	int topVisibleNodeIndex = 0;
	[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public int TopVisibleNodeIndex {
		get { return topVisibleNodeIndex; }
		set {
			// With RowCount 0 the first clamp gives -1 and the second raises it to 0.
			if(value >= RowCount) value = RowCount - 1;
			if(value < 0) value = 0;
			if(value == TopVisibleNodeIndex) return;
			InternalSetTopVisibleNodeIndex(value);
		}
	}
	[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public int VisibleNodesCount {
		get { return RowCount;  }
	}
	int allNodesCount = 0;
	[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public int AllNodesCount {
		get {
			// The cache starts at 0, so it is recalculated as soon as any root node exists and
			// again whenever it is below the root node count.
			if(allNodesCount < Nodes.Count)
				allNodesCount = CalcAllNodesCount();
			return allNodesCount;
		}
	}
	string layoutVersion = string.Empty;
	[DefaultValue(""), XtraSerializableProperty, Category("Data")]
	public virtual string LayoutVersion {
		get { return layoutVersion; }
		set {
			// Null is stored as an empty string, which matches the DefaultValue attribute.
			if(value == null) value = string.Empty;
			layoutVersion = value;
		}
	}
	TreeListHandler handler = null;
	protected internal TreeListHandler Handler { get { return handler; } }
	int focusedRowIndex = -1;
	protected internal virtual int FocusedRowIndex { 
		get { return focusedRowIndex; }
		set {
			// Keeps the index in the range -1 to RowCount - 1, where -1 means no focused row.
			if(value < -1) value = -1;
			if(value >= RowCount) value = RowCount - 1;
			if(value == FocusedRowIndex) return;
			InternalSetFocusedRowIndex(value);
		}
	}
	protected internal virtual RowInfo FocusedRow {
		get {
			RowInfo ri = null;
			// Converts the absolute row index into a position among the rows on screen; with row
			// 12 focused and top index 10 it reads Rows[2], and a row scrolled out of view gives
			// null.
			int row = FocusedRowIndex - TopVisibleNodeIndex;
			// Recalculates the view info first so that RowsInfo matches the current scroll state.
			if(!ViewInfo.IsValid) ViewInfo.CalcViewInfo();
			if(row >= 0 && row < ViewInfo.RowsInfo.Rows.Count) 
				ri = ViewInfo.RowsInfo.Rows[row] as RowInfo;
			return ri;
		}
	}
	protected internal virtual int FocusedCellIndex {
		get { return focusedCellIndex; }
		set {
			int newFocusedRowIndex = FocusedRowIndex;
			// Moving past the last column wraps to column 0 of the next row when AutoMoveRowFocus
			// is on; with 4 visible columns on row 3 and RowCount above 4, assigning 4 focuses row
			// 4, cell 0. With the option off, the index is held at the last column.
			if(value >= VisibleColumns.Count) {
				if(OptionsBehavior.AutoMoveRowFocus) {
					newFocusedRowIndex = Math.Min(newFocusedRowIndex + 1, RowCount - 1);
					if(newFocusedRowIndex > FocusedRowIndex) value = 0;
				}
				else value = VisibleColumns.Count - 1;
			}
			// Moving before column 0 with AutoMoveRowFocus goes to the last column of the previous
			// row; from row 3, assigning -1 gives row 2 and cell VisibleColumns.Count - 1.
			if(value < 0 && OptionsBehavior.AutoMoveRowFocus) {
				newFocusedRowIndex = Math.Max(newFocusedRowIndex - 1, 0);
				if(newFocusedRowIndex < FocusedRowIndex) value = VisibleColumns.Count - 1;
			}
			if(value == FocusedCellIndex) return;
			// The cell index is applied before the row index, and the row is clamped again through
			// the FocusedRowIndex setter.
			InternalSetFocusedCellIndex(value);
			FocusedRowIndex = Math.Min(newFocusedRowIndex,  RowCount - 1);
		}
	}
	TreeListColumn pressedColumn = null;
	protected internal virtual TreeListColumn PressedColumn { 
		get { return pressedColumn; }
		set {
			if(PressedColumn != value) {
				pressedColumn = value;
				// Column header info is refreshed so the pressed state is drawn.
				RefreshColumnsInfo();
			}
		}
	}
	TreeListNode pressedNode = null;
	protected internal virtual TreeListNode PressedNode { 
		get { return pressedNode; }
		set {
			if(PressedNode != value) {
				pressedNode = value;
			}
		}
	}
	TreeListColumn sizedColumn = null;
	protected internal virtual TreeListColumn SizedColumn { 
		get { return sizedColumn; }
		set {
			if(SizedColumn != value) {
				sizedColumn = value;
			}
		}
	}
	protected internal bool IsAutoWidth { get { return OptionsView.AutoWidth; }  }
	protected internal TreeListContainerHelper ContainerHelper { get { return EditorHelper as TreeListContainerHelper; } }
	TreeListNodes nodes = null;
	[Category("Data"), Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
	Editor("DevExpress.XtraTreeList.Design.NodesEditor, DevExpress.XtraTreeList3.Design", typeof(System.Drawing.Design.UITypeEditor))]
	public TreeListNodes Nodes { get { return nodes; } }
	TreeListColumnCollection columns = null;
	[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), XtraSerializableProperty(true, true, true)]
	public TreeListColumnCollection Columns { get { return columns; } }
	TreeListViewInfo viewInfo = null;
	[Browsable(false)]
	public TreeListViewInfo ViewInfo { get { return viewInfo; } }
	/// <summary>
	/// Width left for content after the vertical scrollbar and border; a client width of 400, a
	/// scrollbar of 17 and a border of 2 give 381, and the result is never below 0.
	/// </summary>
	protected int ClientWidth { 
		get { 
			Size clientSize = ClientSize;
			int result =  clientSize.Width - (this.scrollInfo.VScrollVisible ? scrollInfo.ScrollSize : 0); 
			return Math.Max(0, result - ViewInfo.BorderSize.Width);
		}
	}
	/// <summary>
	/// Same calculation for height, using the horizontal scrollbar and the border height.
	/// </summary>
	protected int ClientHeight { 
		get { 
			Size clientSize = base.ClientSize;
			int result =  clientSize.Height - (this.scrollInfo.HScrollVisible ? scrollInfo.ScrollSize : 0); 
			return Math.Max(0, result - ViewInfo.BorderSize.Height);
		}
	}
	protected internal virtual bool IsNeededHScrollBar {
		get {
			if(HorzScrollVisibility == ScrollVisibility.Never) return false;
			if(HorzScrollVisibility == ScrollVisibility.Always) return true;
			// With auto width the columns shrink to fit, so the bar is needed only when even their
			// minimum widths exceed the width left beside the indicator.
			if(IsAutoWidth) return GetMinColumnsWidthRight(0, false) > ClientWidth - viewInfo.ViewRects.IndicatorWidth;
			else return viewInfo.ViewRects.ColumnTotalWidth > ClientWidth;
		}
	}
	internal bool PreviewColumnExists {
		get {
			return this.Columns[PreviewFieldName] != null;
		}
	}
	protected internal virtual bool IsNeededVScrollBar {
		get {
			if(VertScrollVisibility == ScrollVisibility.Never) return false;
			if(VertScrollVisibility == ScrollVisibility.Always) return true;
			if(Nodes.Count == 0) return false;
			// Once the list is scrolled down, the bar stays needed so the user can scroll back to
			// the top.
			if(TopVisibleNodeIndex != 0) return true;
			if(this.ViewInfo.IsValid) {
				// With valid view info the bar is needed when the rows are taller than the rows
				// area, when not every row fits, or when the lowest row's footer lines are cut
				// off.
				return viewInfo.ViewRects.RowsTotalHeight > viewInfo.ViewRects.Rows.Height ||  
					RowCount > viewInfo.VisibleRowCount || !LowestRowFooterIsVisible;
					
			}
			else {
				// Without valid view info it estimates how many nodes fit in the client height
				// minus the column and footer panels.
				return VisibleNodesCount > this.ViewInfo.CalcVisibleNodeCount(TopVisibleNode, ClientHeight - 
					ViewInfo.ColumnPanelHeight - ViewInfo.FooterPanelHeight);
			}
		}
	}
	private bool LowestRowFooterIsVisible {
		get {
			// True only when no footer lines of the lowest row are hidden.
			return LowestRowFooterLines == 0;
		}
	}
	int rowCount = -1;
	protected internal virtual int RowCount {
		get {
			// The cache starts at -1, so the first read always calculates it, even when there are
			// no nodes.
			if(rowCount < Nodes.Count)  rowCount = CalcRowCount();
			return rowCount;
		}
		set {
			if(rowCount != value) {
				rowCount = value;
				// Assigning a different count triggers a relayout.
				LayoutChanged();
			}
		}
	}
	protected override Size DefaultSize { get { return new Size(400, 200); } }
	/// <summary>
	/// True while loading and until initialization has completed.
	/// </summary>
	protected internal bool IsIniting { get { return IsLoading || !IsInitialized; } }
	protected virtual bool CanForceLoadNodes { get { return Nodes.Count == 0; } }
	TreeListPrinter printer;
	private bool CanUseTab { get { return OptionsBehavior.UseTabKey; } }
	[Browsable(false)]
	public virtual bool IsDesignMode { get { return DesignMode; } }
	/// <summary>
	/// Marks paint appearance, render cache and footer rectangles dirty, clears cached auto heights
	/// and refits the columns before the relayout.
	/// </summary>
	void OnAppearanceChanged(object sender, EventArgs e) {
		FireChanged(); 
		viewInfo.SetAppearanceDirty(); 
		viewInfo.RC.NeedsRestore = true;
		viewInfo.SummaryFooterInfo.NeedsRecalcRects = true;
		ClearAutoHeights();
		FitColumns();
		LayoutChanged();
		RefreshCustomizationForm();
	}
	protected virtual TreeListViewStylesInfo CreateViewStylesInfo() { return new TreeListViewStylesInfo(this);  }
	void OnStyleCollectionChanged(object sender, CollectionChangeEventArgs e) {
		DXAppearance.ViewStyle style = e.Element as DXAppearance.ViewStyle;
		if(style == null) return;
		// Hooks the Changed event on styles added to the collection and unhooks it on styles
		// removed, so only styles that are present trigger OnStyleChanged.
		if(e.Action == CollectionChangeAction.Add) style.Changed += new EventHandler(OnStyleChanged);
		if(e.Action == CollectionChangeAction.Remove) style.Changed -= new EventHandler(OnStyleChanged);
		viewInfo.RC.NeedsRestore = true;
		FireChanged();
	}
	protected virtual void OnCheckIsNeedSerializeStyle(object sender, CheckIsNeedSerializeStyleEventArgs e) {
		// Styles that cannot be deleted are excluded from serialization.
		if(e.Style == null || e.Style.CanDelete) return ;
		e.NeedSerialize = false;
	}
	bool stylesChangedOnLoading;
	void OnStyleChanged(object sender, EventArgs e) {
		// Records that a style changed during loading, while the same invalidation runs as for any
		// other style change.
		if(IsLoading) stylesChangedOnLoading = true;
		FireChanged();
		viewInfo.RC.NeedsRestore = true;
		viewInfo.SummaryFooterInfo.NeedsRecalcRects = true;
		ClearAutoHeights();
		LayoutChanged();
		RefreshCustomizationForm();
	}
	/// <summary>
	/// Forwards change notifications to DesignHelper together with the designer's component change
	/// service, if one is available.
	/// </summary>
	public void FireChanged() { DesignHelper.FireChanged(this, IsLoading, IsDesignMode, GetService(typeof(System.ComponentModel.Design.IComponentChangeService)) as System.ComponentModel.Design.IComponentChangeService); }
	[Category("Appearance"), DefaultValue(18), XtraSerializableProperty()]
	public int TreeLevelWidth {
		get { return treeLevelWidth; }
		set {
			// Clamps the indent to 12 through 40 pixels, and the render cache is restored so the
			// new indent is used.
			if(value < 12) value = 12;
			if(value > 40) value = 40;
			if(TreeLevelWidth == value) return;
			treeLevelWidth = value;
			viewInfo.RC.NeedsRestore = true;
			LayoutChanged();
		}
	}
	[Category("Appearance"), DefaultValue(LineStyle.Percent50), XtraSerializableProperty()]
	public LineStyle TreeLineStyle {
		get { return treeLineStyle; }
		set {
			if(treeLineStyle != value) {
				treeLineStyle = value;
				// The line brush is rebuilt only after initialization, but rows are refreshed in
				// either case.
				if(!IsIniting) 
					viewInfo.LineBrushChanged(treeLineStyle, ViewInfo.PaintAppearance.TreeLine);
				RefreshRowsInfo();
			}
		}
	}
	void ResetAppearance() { Appearance.Reset(); } 
	[Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	public TreeListAppearanceCollection Appearance { get { return appearance; } }
	void ResetAppearancePrint() { AppearancePrint.Reset(); } 
	[Category("Printing"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	public TreeListPrintAppearanceCollection AppearancePrint { get { return printer.Appearance; } }
	[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	public DXAppearance.ViewStyleHashtable Styles { get { return styles; } } 
	[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
	public DXAppearance.ViewStyleHashtable PrintStyles { get { return printer.Styles; } } 
	StyleHashTable viewStyles = new StyleHashTable();
	[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
	public StyleHashTable ViewStyles { get { return viewStyles; } } 
	TreeListViewStylesInfo viewStylesInfo;
	[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Obsolete]
	public TreeListViewStylesInfo ViewStylesInfo { get { return viewStylesInfo; } }
	[Obsolete]
	public DXAppearance.ViewStyle GetStyleByName(string name) { return GetStyleByNameCore(name); }
	/// <summary>
	/// Never returns null: an unknown name gets a fresh empty appearance, which is wrapped as a
	/// style.
	/// </summary>
	internal DXAppearance.ViewStyle GetStyleByNameCore(string name) {
		DXAppearance.AppearanceObject res = Appearance.GetAppearance(name);
		if(res == null) res = new DXAppearance.AppearanceObject();
		return new DevExpress.Utils.ViewStyleExAppearance(res);
	}
	/// <summary>
	/// Maps each default style name to itself, and leaves the table untouched while loading.
	/// </summary>
	internal void FillViewStyles(Hashtable viewStyles) {
		if(IsLoading) return;
		viewStyles.Clear();
		for(int n = 0; n < AppearanceName.DefaultStyleNames.Length; n++) {
			viewStyles.Add(AppearanceName.DefaultStyleNames[n], AppearanceName.DefaultStyleNames[n]);
		}
	}
	/// <summary>
	/// The update lock batches the refresh caused by re-initializing every default style.
	/// </summary>
	public void RestoreDefaultStyles() {
		if(IsLoading) return;
		BeginUpdate();
		try {
			RegisterDefaultStyles(true);
		}
		finally {
			EndUpdate();
		}
	}
	/// <summary>
	/// With refresh true, existing styles are re-initialized from their defaults; with false, only
	/// missing ones are added.
	/// </summary>
	internal void RegisterDefaultStyles(bool refresh) {
		if(refresh) viewInfo.RC.NeedsRestore = true;
		for(int n = 0; n < AppearanceName.Defaults.Length; n++) {
			AddStyle(AppearanceName.Defaults[n], refresh);
		}
	}
	/// <summary>
	/// Marks each loaded default style as internal, and skips names that are absent.
	/// </summary>
	void CheckDefaultStylesLoaded() {
		for(int n = 0; n < AppearanceName.DefaultStyleNames.Length; n++) {
			DXAppearance.ViewStyle style = styles[AppearanceName.DefaultStyleNames[n]];
			if(style != null) style.SetStyleAsInternal();
		}
	}
	/// <summary>
	/// Converts the style table into Appearance, then converts each column's named style into its
	/// cell appearance, inside one update lock.
	/// </summary>
	protected virtual void ConvertStyles2Appearances() {
		BeginUpdate();
		try {
		    AppearanceConverter.ConvertAppearances(styles, this.Appearance);
		    foreach (TreeListColumn col in Columns) {
		        ConvertAppearance(col.StyleName, col.AppearanceCell, true);
		    }
		}
		finally {
			EndUpdate();
		}
	}
	protected void ConvertAppearance(string styleName, DevExpress.Utils.AppearanceObject destinationAppearance,
		bool checkStyleOptions) {
		// Columns without a style name keep their cell appearance unchanged.
		if(styleName == null || styleName == string.Empty) return;
		AppearanceConverter.ConvertAppearance(GetStyleByNameCore(styleName), destinationAppearance);
	}
	/// <summary>
	/// A style that already exists is left alone unless refresh is set; a new one is added under
	/// the control's type name, and either way it is initialized from the defaults.
	/// </summary>
	internal void AddStyle(DevExpress.Utils.StyleDefaults defaults, bool refresh) {
		DXAppearance.ViewStyle style;
		string styleName = defaults.Name;
		if(Styles.Contains(styleName)) {
			if(!refresh) return;
			style = Styles[styleName];
		}
		else style = Styles.Add(styleName, GetType().Name);
		AppearanceName.InitStyle(defaults, style);
	}
	internal void OnViewStyleValueChanged(object val) {
		viewInfo.RC.NeedsRestore = true;
		viewInfo.SummaryFooterInfo.NeedsRecalcRects = true;
		FireChanged();
		LayoutChanged();
	}
	protected internal virtual void OnAppearancePrintChanged() { FireChanged(); }
	internal XtraTreeListBlending blending;
	internal XtraTreeListBlending Blending {
		get { return blending; }
		set { blending = value; }
	}
	/// <summary>
	/// Blending is applied only at runtime and only when an enabled blending component is attached.
	/// </summary>
	internal bool CanUpdatePaintAppearanceBlending { get { return !DesignMode && Blending != null && Blending.Enabled; } }
	[Browsable(false)]
	public BaseEdit ActiveEditor { get { return ContainerHelper.ActiveEditor; } }
	[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public virtual object EditingValue { 
		// Reads and writes are ignored when no editor is active; the getter then returns null.
		get { return ActiveEditor != null ? ActiveEditor.EditValue : null; }
		set { if(ActiveEditor != null) ActiveEditor.EditValue = value; }
	}
	public virtual void CloseEditor() { 
		// Posting comes first because it reads the value from the editor while it is still active.
		PostEditor(); 
		HideEditor();
	}
	public virtual void HideEditor() { HideEditorCore(true); }
	protected virtual void HideEditorCore(bool setFocus) {
		// Hiding resets the row indicator, sets the control back to its regular state, updates the
		// navigation buttons and raises the hidden event.
		if(ActiveEditor == null) return;
		ContainerHelper.DeactivateEditor(setFocus);
		UpdateRowIndicatorImage(FocusedRow);
		Handler.SetControlState(TreeListState.Regular);
		navigationHelper.UpdateButtons();
		RaiseHiddenEditor();
	}
	public virtual void PostEditor() {
		// Nothing is written when no editor is open, when its value is unmodified, or when
		// validation fails.
		if(ActiveEditor == null || !ActiveEditor.IsModified) return;
		object val = null;
		if(!ContainerHelper.ValidateEditor()) return;
		try {
			// The Posting flag is raised around the write and cleared in the finally block, even
			// if SetValue throws.
			Data.DataHelper.Posting = true;
			val = EditingValue;
			// The last argument is true only while the focused node has not yet been marked as
			// modified; the flag is set right after.
			Data.SetValue(FocusedNode.Id, FocusedColumn, val, !IsFocusedNodeDataModified);
			isFocusedNodeDataModified = true;
			UpdateFocusedNodeCellAndRaiseChanged(FocusedRow[FocusedColumn], FocusedColumn, val);
		} catch (Exception ex) { 
			// Any failure is wrapped as an EditorValueException and passed to the container helper
			// together with the value that was being posted.
			if(!(ex is DevExpress.XtraEditors.Controls.EditorValueException)) ex = new DevExpress.XtraEditors.Controls.EditorValueException(ex, ex.Message);
			ContainerHelper.OnInvalidValueException(ex, val);
		}
		finally {
			Data.DataHelper.Posting = false;
		}
	}
	public virtual void ShowEditor() { 
		if(!CanShowEditor) return;
		// Scrolls the focused column into view before the row and cell info are read.
		MakeColumnVisible(viewInfo.ColumnsInfo[FocusedColumn]);
		RowInfo ri = FocusedRow;
		if(ri == null) return;
		CellInfo ci = ri[FocusedColumn];
		if(ci == null) return;
		ActivateEditor(ci); 
	}
	void ActivateEditor(CellInfo cell) {
		if(cell == null) return;
		Rectangle layout;
		// The editor is placed on the visible part of the cell; if the cell lies outside the rows
		// area, the intersection is empty and no editor opens.
		layout = Rectangle.Intersect(cell.CellValueRect, ViewInfo.ViewRects.Rows);
		if(layout.Width <= 0 || layout.Height <= 0) return;
		ViewInfo.UpdateRowCellPaintAppearance(cell);
		var appearance = new DXAppearance.AppearanceObject();
	    // Merges the item, focused-cell, row and cell paint appearances in that order into a new
	    // object, then copies the cell's horizontal alignment onto it.
	    DXAppearance.AppearanceHelper.Combine(
	        appearance, new[] {
                cell.Item.Appearance, 
                ViewInfo.PaintAppearance.FocusedCell, 
                ViewInfo.PaintAppearance.Row, 
                cell.PaintAppearance
            }
	    );
        appearance.TextOptions.HAlignment = cell.PaintAppearance.HAlignment;
		// The editor is read-only if either the column or the repository item is read-only, and it
		// starts with the cell's current value and error icon text.
		ContainerHelper.ActivateEditor(cell.Item, new UpdateEditorInfoArgs(cell.ColumnInfo.Column.ReadOnly || cell.Item.ReadOnly, layout, appearance, 
			cell.EditorViewInfo.EditValue, ElementsLookAndFeel,  cell.EditorViewInfo.ErrorIconText));
		Handler.SetControlState(TreeListState.Editing);
		UpdateRowIndicatorImage(cell.RowInfo);
		navigationHelper.UpdateButtons();
		RaiseShownEditor();
	}
	protected internal virtual void OnActiveEditor_ValueChanging(object sender, ChangingEventArgs e) {
		// Raises the changing event with the editor's proposed value for the focused column and
		// node.
		RaiseCellValueChanging(new CellValueChangedEventArgs(FocusedColumn, FocusedNode, e.NewValue));
	}
	protected internal virtual void OnActiveEditor_Modified(object sender, EventArgs e) {
		// Marks the node as modified so the next post and the row indicator reflect the pending
		// edit.
		isFocusedNodeDataModified = true;
		UpdateRowIndicatorImage(FocusedRow);
	}
	protected internal virtual void OnActiveEditor_GotFocus(object sender, EventArgs e) {
		// Focus moves caused by the container itself are ignored.
		if(ContainerHelper.InternalFocusLock != 0) return;
		RefreshRowsInfo();
	}
	protected internal virtual void OnActiveEditor_LostFocus(object sender, EventArgs e) {
		// Nothing happens if focus only moved within the editor or the focus lock is held.
		if(ContainerHelper.InternalFocusLock != 0 || (ActiveEditor != null && ActiveEditor.EditorContainsFocus)) return;
		if(OptionsBehavior.CloseEditorOnLostFocus) {
			// The value is posted only when focus has left the whole control and the editor holds
			// a change; a HideException stops the handler and leaves the editor open.
			if(!HasFocus && ActiveEditor.IsModified) {
				try {
					PostEditor();
				}catch(DevExpress.Utils.HideException) {
					return;
				}
			}
			HideEditorCore(false);
		}
		// Multi-select refreshes all rows; otherwise only the focused node is updated.
		if(OptionsSelection.MultiSelect) RefreshRowsInfo(); 
		else UpdateFocusedNode();
	}
	void UpdateRowIndicatorImage(RowInfo ri) {
		if(ri == null) return;
		int imageIndex = ViewInfo.GetRowIndicatorImageIndex(ri);
		// Invalidates only the indicator bounds, and only when its image index changed.
		if(ri.IndicatorInfo.ImageIndex != imageIndex) {
			ri.IndicatorInfo.ImageIndex = imageIndex;
			Invalidate(ri.IndicatorInfo.Bounds);
		}
	}
	internal RepositoryItem InternalGetCustomNodeCellEdit(TreeListColumn column, TreeListNode node) {
		// Starts from the column's own editor or the default repository item for the column type;
		// the event handler may replace it through the ref parameter.
		RepositoryItem re = GetColumnEdit(column);
		RaiseGetCustomNodeCellEdit(new GetCustomNodeCellEditEventArgs(column, node, re), ref re);
		return re;
	}
	protected virtual RepositoryItem GetColumnEdit(TreeListColumn column) {
		if(column.ColumnEdit != null) return column.ColumnEdit;
		return ContainerHelper.DefaultRepository.GetRepositoryItem(column.ColumnType);
	}
	internal DXAppearance.AppearanceObject InternalGetCustomNodeCellStyle(TreeListColumn column, TreeListNode node, DXAppearance.AppearanceObject appearance) {
		return RaiseGetCustomNodeCellStyle(new GetCustomNodeCellStyleEventArgs(column, node, appearance));
	}
	public virtual object GetDataRecordByNode(TreeListNode node) {
		// Returns null for a null node, a node from another tree, or when reading the data row
		// throws.
		if(node == null || node.TreeList != this) return null;
		try {
			return Data.GetDataRow(node.Id);
		}catch{}
		return null;
	}
}
}

#pragma warning restore 1591
