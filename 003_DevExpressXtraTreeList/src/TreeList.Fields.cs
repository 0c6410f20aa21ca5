/*
 * Holds the tree list's state as private fields shared by every part of the partial class:
 * per-event static keys, data binding settings, node and focus references, option objects, sizes
 * and a set of lock counters. The few accessors here read that state directly. FocusedColumn and
 * VisibleColumnCount both go through the visible-columns list, so replacing that list through its
 * setter changes what they report. IsDeserializing shows how the counters are read: as a count
 * rather than a flag, so any nonzero value means the state is on.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList.Scrolling;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList {
	public partial class TreeList {
		/// <summary>
		/// Default names for the key, parent and image-index fields, kept as constants; the current
		/// names are held in the string fields below.
		/// </summary>
		const string defKeyFieldName = "ID", defParentFieldName = "ParentID", defImageIndexFieldName = "ImageIndex";
		/// <summary>
		/// Static, so one object per event name is shared by every tree list instance instead of
		/// being allocated per control.
		/// </summary>
		static readonly object cellValueChanging, cellValueChanged, columnChanged, getStateImage, getSelectImage, getPreviewText,
			getPrintPreviewText, getPrintCustomSummaryValue, getCustomSummaryValue, customNodeCellEdit, nodeCellStyle, getNodeDisplayValue,
			beforeExpand, beforeCollapse, beforeDragNode, beforeFocusNode, afterExpand, afterCollapse, afterDragNode, afterFocusNode,
			calcNodeHeight, calcNodeDragImageIndex, nodeChanged, focusedNodeChanged, focusedColumnChanged, compareNodeValues,
			validatingEditor, validateNode, invalidValueException, invalidNodeException, selectionChanged, stateChanged, dragCancelNode,
			showCustomizationForm, hideCustomizationForm, columnButtonClick, shownEditor, hiddenEditor, customDrawNodeIndicator,
			customDrawNodeImages, customDrawColumnHeader, customDrawNodePreview, customDrawNodeButton, customDrawNodeCell, customDrawFooter,
			customDrawRowFooter, customDrawFooterCell, customDrawRowFooterCell, customDrawEmptyArea, customDrawNodeIndent,
			treelistMenuItemClick, showTreeListMenu, leftCoordChanged, topVisibleNodeIndexChanged, stateImageClick, selectImageClick,
			defaultPaintHelperChanged, showingEditor, nodesReloaded, createCustomNode, startSorting, endSorting, layoutUpdated,
			layoutUpgrade, beforeLoadLayout;

		TreeListAppearanceCollection appearance;
		UserLookAndFeel lookAndFeel, elementsLookAndFeel;
		DevExpress.XtraTreeList.Painter.TreeListPainter painter;
		NavigatableControlHelper navigationHelper;
		ScrollInfo scrollInfo;
		ScrollVisibility horzScrollVisibility, vertScrollVisibility;
		object rootValue, dataSource;
		TreeListData data;
		string dataMember, keyFieldName, parentFieldName, imageIndexFieldName, previewFieldName;
		CurrencyManager currencyManager;
		int deletingNodeID;
		NodesComparer nodesComparer;
		TreeListNodesIterator nodesIterator;
		TreeListMultiSelection selection;
		ErrorInfo errorInfo;
		CloneInfoCollection cloneInfoList;
		ImageList stateImageList, selectImageList, columnsImageList;
		TreeListNode currentSetFocus, focusedNode, topVisibleNode, focusedNodeCandidate;
		/// <summary>
		/// Counters rather than booleans; as IsDeserializing shows for lockDeserializing, a counter
		/// of 2 reads the same as 1, and only 0 means off.
		/// </summary>
		int lockUpdate, lockScrollUpdate, lockListChanged, lockUpdateDataSource, lockUnbound, lockReloadNodes, lockDelete, lockRefresh,
			lockDeserializing, lockExpandCollapse;
		BorderStyles borderStyle;
		ShowButtonModeEnum showButtonMode;
		Hashtable autoHeights;
		TreeListOptionsView optionsView;
		TreeListOptionsBehavior optionsBehavior;
		TreeListOptionsPrint optionsPrint;
		TreeListOptionsSelection optionsSelection;
		TreeListOptionsMenu optionsMenu;
		int rowHeight, columnPanelRowHeight, previewLineCount, customizationRowCount, indicatorWidth, rowAsFooterCount, dragExpandDelay,
			treeLevelWidth, focusedCellIndex, focusedNodeChangedCounter;
		LineStyle treeLineStyle;
		bool bestFitVisibleOnly, treeListDisposing, mouseIn, isFocusedNodeDataModified;
		ViewStyleHashtable styles;
		TreeListCustomizationForm customizationForm;
		VisibleColumnsList visibleColumns, sortedColumns;

		/// <summary>
		/// focusedCellIndex is a position in VisibleColumns, not in the full column set; with three
		/// visible columns and focusedCellIndex 1 this returns the second visible one, so the index
		/// must stay below VisibleColumnCount.
		/// </summary>
		[Browsable(false)]
		public TreeListColumn FocusedColumn { get { return VisibleColumns[focusedCellIndex]; } }
		/// <summary>
		/// The setter swaps the whole list object, so FocusedColumn and VisibleColumnCount read the
		/// new list at once; focusedCellIndex is not adjusted here.
		/// </summary>
		protected internal VisibleColumnsList VisibleColumns { get { return visibleColumns; } set { visibleColumns = value; } }
		protected internal VisibleColumnsList SortedColumns { get { return sortedColumns; } set { sortedColumns = value; } }
		[Browsable(false)]
		public int VisibleColumnCount { get { return VisibleColumns.Count; } }
		protected internal CloneInfoCollection CloneInfoList { get { return cloneInfoList; } }
		protected internal bool IsDeserializing { get { return lockDeserializing != 0; } }
		CellInfo printingCell;
		/// <summary>
		/// Holds whatever cell was last assigned; this accessor never clears it.
		/// </summary>
		protected internal CellInfo PrintingCell { get { return printingCell; } set { printingCell = value; } }
	}
}
