/*
 * Builds and tears down the core of a tree list control. The instance constructor creates the
 * appearance and look-and-feel objects, the painter, view info, handler and printer, the scroll
 * bars, the node and column collections, the data layer and the option objects, and subscribes to
 * their change events. Dispose unsubscribes those handlers and disposes the helpers. Most public
 * setters store a value, return early when it is unchanged, and then call LayoutChanged so the
 * view is recomputed. The static constructor gives every event its own key object and validates
 * the license.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraTreeList {
	using System.Collections;
	using DevExpress.Utils;
	using DevExpress.Utils.About;
	using DevExpress.Utils.Controls;
	using DevExpress.Utils.Serializing;
	using System.Drawing.Design;
	using DevExpress.XtraEditors.Repository;
	using DevExpress.Utils.Menu;
	using DevExpress.XtraEditors.DXErrorProvider; 
	using DevExpress.LookAndFeel;
	using DevExpress.LookAndFeel.Helpers;
	using DevExpress.XtraPrinting;
	using DevExpress.XtraTreeList.Data;
	using DevExpress.XtraTreeList.ViewInfo;
	using DevExpress.XtraTreeList.Rows;
	using DevExpress.XtraTreeList.Registrator;
	using DevExpress.XtraTreeList.Blending;
	using DevExpress.XtraTreeList.Drawing;
	using DevExpress.XtraTreeList.Printing;
	using DevExpress.Data;
	using DevExpress.XtraEditors;
	using DevExpress.XtraTreeList.Columns;
	using DevExpress.XtraTreeList.StyleFormatConditions;
	using DevExpress.XtraTreeList.Scrolling;
	using DevExpress.XtraTreeList.Dragging;
	using DevExpress.XtraTreeList.Handler;
	using DevExpress.XtraTreeList.Nodes.Operations;
	using DevExpress.XtraTreeList.Nodes;
	public partial class TreeList : DevExpress.XtraEditors.Container.EditorContainer, IPrintable, IXtraSerializable, INavigatableControl, IToolTipControlClient, IAppearanceOwner, ISupportLookAndFeel, IDXManagerPopupMenu {
		Point contextMenuPoint = DragWindow.InvisiblePoint;
		/// <summary>
		/// Order matters here: elementsLookAndFeel is created and updated before the scroll bars
		/// below take ElementsLookAndFeel as their parent look-and-feel, so moving the scroll setup
		/// above it would hand them a null parent.
		/// </summary>
		public TreeList() : base(){
			// LicenseManager.Validate throws if no valid license is found for the runtime type, so
			// construction stops before any member is built.
			LicenseManager.Validate(this.GetType(), 0);

			appearance = new TreeListAppearanceCollection(this);
			appearance.Changed += new EventHandler(OnAppearanceChanged);
			lookAndFeel = new ControlUserLookAndFeel(this);
			lookAndFeel.StyleChanged += new EventHandler(OnLookAndFeel_StyleChanged);
			elementsLookAndFeel = new EmbeddedLookAndFeel();
			UpdateElementsLookAndFeel();

			// Dispose later disposes each of these four helpers, so replacing one here means it
			// must also be disposable there.
			painter = CreatePainterCore();
			viewInfo = CreateViewInfo();
			handler = CreateHandler();
			printer = CreatePrinter();
			customizationForm =null;

			navigationHelper = new NavigatableControlHelper();
			// Both scroll bars report through ValueChanged to OnVScroll and OnHScroll and are
			// added as child controls of the tree list; Dispose detaches the same two handlers.
			scrollInfo = new DevExpress.XtraTreeList.Scrolling.ScrollInfo(this);
			scrollInfo.VScroll.ValueChanged += new EventHandler(OnVScroll);
			scrollInfo.HScroll.ValueChanged += new EventHandler(OnHScroll);
			scrollInfo.VScroll.LookAndFeel.ParentLookAndFeel = this.ElementsLookAndFeel;
			scrollInfo.HScroll.LookAndFeel.ParentLookAndFeel = this.ElementsLookAndFeel;
			Controls.AddRange(new Control[] {scrollInfo.VScroll, scrollInfo.HScroll});
			horzScrollVisibility = ScrollVisibility.Auto;
			vertScrollVisibility = ScrollVisibility.Auto;

			// Zero matches the DefaultValue(0) declared on RootValue, so an untouched control does
			// not serialize it.
			rootValue = 0;
			nodes = new TreeListNodes(this);
			// Columns_Changed is attached right after the collection is created, so every later
			// column change is reported, including those made during style setup.
			columns = CreateColumns();

			columns.CollectionChanged += new CollectionChangeEventHandler(Columns_Changed);

			dataSource = null;
			dataMember = String.Empty;
			currencyManager = null;
			data = CreateDataCore();

			VisibleColumns = new VisibleColumnsList();  
			SortedColumns = new VisibleColumnsList();
			
 			deletingNodeID = -1;
			// SortedColumns must already be assigned at this point because the comparer is built
			// with that list instance.
			nodesComparer = new NodesComparer(this, SortedColumns);
			nodesIterator = CreateNodesIterator();
			selection = new TreeListMultiSelection(this);

			errorInfo = new ErrorInfo();
			errorInfo.Changed += new EventHandler(OnErrorInfo_Changed);

			cloneInfoList = new CloneInfoCollection();

			keyFieldName = defKeyFieldName;
			parentFieldName = defParentFieldName;
			imageIndexFieldName = defImageIndexFieldName;
			previewFieldName = String.Empty;
			
			stateImageList = null;
			selectImageList = null;
			columnsImageList = null;

			pressedColumn = sizedColumn = null;
			pressedNode = null;
			currentSetFocus = null;
			// All lock counters start at zero, meaning no update, sort, reload, delete or
			// deserialization lock is held when construction finishes.
			lockUpdate = lockScrollUpdate = lockSort = lockListChanged = lockUpdateDataSource = lockUnbound = lockReloadNodes = lockDelete = lockRefresh = 
                lockDeserializing = lockExpandCollapse = 0;
			borderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;

			showButtonMode = ShowButtonModeEnum.ShowForFocusedCell;

			autoHeights = new Hashtable();
			
			// Each option object is created first and its Changed event is then routed to a
			// handler; optionsMenu gets no Changed handler here.
			optionsView = CreateOptionsView();
			optionsView.Changed += new BaseOptionChangedEventHandler(OnOptionsViewChanged);

			optionsBehavior = CreateOptionsBehavior();
			optionsBehavior.Changed += new BaseOptionChangedEventHandler(OnOptionsBehaviorChanged);

			optionsPrint = CreateOptionsPrint();
			optionsPrint.Changed += new BaseOptionChangedEventHandler(OnOptionsPrintChanged);

			optionsSelection = CreateOptionsSelection();
			optionsSelection.Changed += new BaseOptionChangedEventHandler(OnOptionsSelectionChanged);

			optionsMenu = CreateOptionsMenu();
			
			ClearInternalSettings();

			// -1 is the value the setters keep specially: CheckRowHeight lets -1 through
			// unchanged, and ColumnPanelRowHeight raises anything below -1 to -1.
			rowHeight = -1;
			columnPanelRowHeight = -1;

			// These starting values fall inside the ranges their setters enforce, 1 to 10 for
			// preview lines and 3 to 30 for customization rows.
			previewLineCount = 1;
			customizationRowCount = 7;

			// The IndicatorWidth setter turns any value below 4 into -1, so -1 is the same value
			// that setter would produce.
			indicatorWidth = -1;
			rowAsFooterCount = 0;

			// This value falls within the 5 to 4000 range that DragExpandDelay clamps to.
			dragExpandDelay = 1000;

			horzScrollStep = 3;

			treeLevelWidth = 18;
			treeLineStyle = LineStyle.Percent50;

			viewStyles = new StyleHashTable(this);
			viewStylesInfo = CreateViewStylesInfo();

			bestFitVisibleOnly = false;
			treeListDisposing = false;
			mouseIn = false;

			blending = null;

			styles = new ViewStyleHashtable();
			styles.CollectionChanged += new CollectionChangeEventHandler(OnStyleCollectionChanged);
			styles.IsNeedSerializeStyle += new CheckIsNeedSerializeStyleEventHandler(OnCheckIsNeedSerializeStyle);

			customizationFormBounds = Rectangle.Empty;
			layoutVersion = string.Empty;
			// AllowDrop is copied once from OptionsBehavior.DragNodes, which needs optionsBehavior
			// to have been created above.
			this.AllowDrop = OptionsBehavior.DragNodes;

			// SetUpViewStyles comes last because it fills viewStyles, which is created above, and
			// wraps its work in BeginUpdate and EndUpdate.
			SetUpControlStyles();
			SetUpViewStyles();
		}

		#region LookAndFeel
		bool ISupportLookAndFeel.IgnoreChildren {
			get { return false; }
		}
		#endregion

		/// <summary>
		/// Turning on UserPaint, AllPaintingInWmPaint and DoubleBuffer together makes the control
		/// draw everything itself in one buffered pass, which avoids flicker;
		/// SupportsTransparentBackColor lets BackColor take an alpha value.
		/// </summary>
		void SetUpControlStyles() {
			SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
		}

		/// <summary>
		/// The finally block releases the update lock even if RestoreDefaultStyles or
		/// FillViewStyles throws. Defaults are restored before viewStyles is filled.
		/// </summary>
		void SetUpViewStyles() {
			BeginUpdate();
			try {
				RestoreDefaultStyles();
				FillViewStyles(viewStyles);
			}
			finally {
				EndUpdate();
			}
		}
		
		/// <summary>
		/// treeListDisposing is set before the check, so TreeListDisposing already reads true while
		/// the teardown below runs. The IsDisposed test keeps a second call from repeating the
		/// cleanup. base.Dispose runs in every case.
		/// </summary>
		protected override void Dispose(bool disposing) {
			treeListDisposing = disposing;
			if (disposing && !IsDisposed) {
				// The customization form and the data layer are released first, and
				// CurrencyManager is set to null, before the event handlers are detached.
				DestroyCustomization();
				this.Data.Dispose();
				this.CurrencyManager = null;
							
				// Removing a newly created delegate works because delegate equality compares the
				// target and the method, so it matches the instance added in the constructor.
				lookAndFeel.StyleChanged -= new EventHandler(OnLookAndFeel_StyleChanged);
				lookAndFeel.Dispose();

				elementsLookAndFeel.Dispose();

				appearance.Changed -= new EventHandler(OnAppearanceChanged);
				styles.CollectionChanged -= new CollectionChangeEventHandler(OnStyleCollectionChanged);
				styles.IsNeedSerializeStyle -= new CheckIsNeedSerializeStyleEventHandler(OnCheckIsNeedSerializeStyle);
				styles.Clear();
				
				columns.CollectionChanged -= new CollectionChangeEventHandler(Columns_Changed);

					
				scrollInfo.VScroll.ValueChanged -= new EventHandler(OnVScroll);
				scrollInfo.HScroll.ValueChanged -= new EventHandler(OnHScroll);
				errorInfo.Changed -= new EventHandler(OnErrorInfo_Changed);
				errorInfo.ClearErrors();

				cloneInfoList.Clear();

				optionsView.Changed -= new BaseOptionChangedEventHandler(OnOptionsViewChanged);
				optionsBehavior.Changed -= new BaseOptionChangedEventHandler(OnOptionsBehaviorChanged);
				optionsPrint.Changed -= new BaseOptionChangedEventHandler(OnOptionsPrintChanged);
				optionsSelection.Changed -= new BaseOptionChangedEventHandler(OnOptionsSelectionChanged);
				// The four helpers created in the constructor are disposed only after every option
				// Changed handler has been detached.
				printer.Dispose();
				viewInfo.Dispose();
				painter.Dispose();
				handler.Dispose();


				viewStyles.Clear();
				VisibleColumns.Clear();
				this.Columns.Clear();

				ClearAutoHeights();
			}
			base.Dispose (disposing);
		}


		  #region Static Members
		/// <summary>
		/// Each event key is a separate new object, so every key differs from the others by
		/// reference. After the keys are set, the license is validated once for the type. If the
		/// result is not a DXLicense, or it is a trial license, the about form is shown.
		/// </summary>
		static TreeList() {
			cellValueChanging = new object();
			cellValueChanged = new object();
			columnChanged = new object();
			getStateImage = new object();
			getSelectImage = new object();
			getPreviewText = new object();
			getPrintPreviewText = new object();
			getPrintCustomSummaryValue = new object();
			getCustomSummaryValue = new object();
			customNodeCellEdit = new object();
			nodeCellStyle = new object();
			getNodeDisplayValue = new object();
			beforeExpand = new object();
			beforeCollapse = new object();
			beforeDragNode = new object();
			beforeFocusNode = new object();
			afterExpand = new object();
			afterCollapse = new object();
			afterDragNode = new object();
			afterFocusNode = new object();
			calcNodeHeight = new object();
			calcNodeDragImageIndex = new object();
			nodeChanged = new object();
			focusedNodeChanged = new object();
			focusedColumnChanged = new object();
			compareNodeValues = new object();
			validatingEditor = new object();
			validateNode = new object();
			invalidValueException = new object();
			invalidNodeException = new object();
			selectionChanged = new object();
			stateChanged = new object();
			dragCancelNode = new object();
			showCustomizationForm = new object();
			hideCustomizationForm = new object();
			columnButtonClick = new object();
			shownEditor = new object();
			hiddenEditor = new object();
			customDrawNodeIndicator = new object();
			customDrawNodeImages = new object();
			customDrawColumnHeader = new object();
			customDrawNodePreview = new object();
			customDrawNodeButton = new object();
			customDrawNodeCell = new object();
			customDrawFooter = new object();
			customDrawRowFooter = new object();
			customDrawFooterCell = new object();
			customDrawRowFooterCell = new object();
			customDrawEmptyArea = new object();
			customDrawNodeIndent = new object();
			treelistMenuItemClick = new object();
			showTreeListMenu = new object();
			leftCoordChanged = new object();
			topVisibleNodeIndexChanged = new object();
			stateImageClick = new object();
			selectImageClick = new object();
			defaultPaintHelperChanged = new object();
			showingEditor = new object();
			nodesReloaded = new object();
			createCustomNode = new object();
			startSorting = new object();
			endSorting = new object();
			layoutUpdated = new object();
			layoutUpgrade = new object();
			beforeLoadLayout = new object();
			DXLicense license = LicenseManager.Validate(typeof(TreeList), 0) as DXLicense;
			if(license == null || license.LicType == DXLicenseType.Trial) {
				About();
			}
		}

		public static void About() {
			DevExpress.Utils.About.AboutForm.Show(typeof(TreeList), DevExpress.Utils.About.ProductKind.XtraTreeList3, new int[]{68,69,700,720,721});
		}
		#endregion
		#region Data
		/// <summary>
		/// The equality test compares references, so assigning the same source object again neither
		/// reloads the data nor sorts it.
		/// </summary>
		[DefaultValue(null), Category("Data"), AttributeProvider(typeof(IListSource))]
		public object DataSource {
			get { return dataSource; }
			set {
				if(DataSource == value) return;
				dataSource = value;
				UpdateDataSourceOnChangeDataSource();
				// The nodes are sorted again after a new source is loaded.
				DoSort(this.Nodes);
			}
		}
		/// <summary>
		/// Null is turned into an empty string before the comparison, so null and "" count as the
		/// same member and switching between them triggers no reload. Unlike DataSource, this
		/// setter does not sort the nodes afterwards.
		/// </summary>
		[DefaultValue(""), Category("Data"), Localizable(true),
		Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(UITypeEditor))]
		public string DataMember {
			get { return dataMember; }
			set {
				if(value == null) value = string.Empty;
				if(DataMember == value ) return;
				dataMember = value;
				UpdateDataSourceOnChangeDataSource();
			}
		}
		/// <summary>
		/// The value is only stored; no reload or layout change follows, so a new root value does
		/// not change nodes that are already loaded.
		/// </summary>
		[Category("Data"), DefaultValue(0), Localizable(true), XtraSerializableProperty(),
		Editor("DevExpress.Utils.Editors.UIObjectEditor, DevExpress.Utils3", typeof(UITypeEditor))]
		public object RootValue {
			get { return rootValue; }
			set { rootValue = value; }
		}



	
		#endregion
		#region Images
		/// <summary>
		/// NeedsRestore is set on viewInfo.RC before LayoutChanged so the next layout pass restores
		/// the cached layout data; the other two image lists do the same.
		/// </summary>
		[DefaultValue(null), Category("Appearance")]
		public ImageList StateImageList {
			get { return stateImageList; }
			set {
				if(StateImageList != value) {
					stateImageList = value;
					viewInfo.RC.NeedsRestore = true;
					LayoutChanged();
				}
			}
		}
		[DefaultValue(null), Category("Appearance")]
		public ImageList SelectImageList {
			get { return selectImageList; }
			set {
				if(SelectImageList != value) {
					selectImageList = value;
					viewInfo.RC.NeedsRestore = true;
					LayoutChanged();
				}
			}
		}
		[Category("Appearance"), DefaultValue(null)]
		public ImageList ColumnsImageList {
			get { return columnsImageList; }
			set {
				if(ColumnsImageList != value) {
					columnsImageList = value;
					viewInfo.RC.NeedsRestore = true;
					LayoutChanged();
				}
			}
		}
		/// <summary>
		/// Null is turned into an empty string. ServiceColumnChanged is told which service field
		/// changed by its enum value, and KeyFieldName and ParentFieldName below follow the same
		/// pattern.
		/// </summary>
		[DefaultValue("ImageIndex"), XtraSerializableProperty, Localizable(true),
		TypeConverter("DevExpress.XtraTreeList.Design.TypeConverters.FieldNameTypeConverter, DevExpress.XtraTreeList3.Design"), Category("Data")]
		public string ImageIndexFieldName {
			get { return imageIndexFieldName; }
			set {
				if(value == null) value = string.Empty;
				if(ImageIndexFieldName == value) return;
				imageIndexFieldName = value;
				ServiceColumnChanged(ServiceColumnEnum.ImageIndexFieldName, ImageIndexFieldName);
			}
		}
		[Category("Data"),
		DefaultValue("ID"), Localizable(true), XtraSerializableProperty(),
		TypeConverter("DevExpress.XtraTreeList.Design.TypeConverters.FieldNameTypeConverter, DevExpress.XtraTreeList3.Design")]
		public string KeyFieldName {
			get { return keyFieldName; }
			set {
				if(value == null) value = string.Empty;
				if(KeyFieldName == value) return;
				keyFieldName = value;
				ServiceColumnChanged(ServiceColumnEnum.KeyFieldName, KeyFieldName);
			}
		}
		[DefaultValue("ParentID"), Localizable(true), XtraSerializableProperty(),
		Category("Data"),
		TypeConverter("DevExpress.XtraTreeList.Design.TypeConverters.FieldNameTypeConverter, DevExpress.XtraTreeList3.Design")]
		public string ParentFieldName {
			get { return parentFieldName; }
			set {
				if(value == null) value = string.Empty;
				if(ParentFieldName == value) return;
				parentFieldName = value;
				ServiceColumnChanged(ServiceColumnEnum.ParentFieldName, ParentFieldName);
			}
		}
		[DefaultValue(""), Category("Data"),
		Localizable(true), XtraSerializableProperty(),
		TypeConverter("DevExpress.XtraTreeList.Design.TypeConverters.FieldNameTypeConverter, DevExpress.XtraTreeList3.Design")]
		public string PreviewFieldName {
			get { return previewFieldName; }
			set {
				if(value == null) value = string.Empty;
				if(PreviewFieldName == value) return;
				previewFieldName = value;
				LayoutChanged();
			}
		}


		/// <summary>
		/// The getter returns None every time. The setter acts only while IsLoading is true,
		/// converting legacy flags into OptionsView; at any other time the assignment is ignored.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Obsolete("You must use the OptionsView property instead")]
		public ViewOptionsFlags ViewOptions {
			get {return ViewOptionsFlags.None;}
			set { 
				if(IsLoading) OptionsView.ConvertFromFlags(value);
			}
		}
		/// <summary>
		/// The component model finds this ShouldSerialize method by naming convention and uses its
		/// result to decide whether the designer writes OptionsView.
		/// </summary>
		private bool ShouldSerializeOptionsView() {
			return OptionsView.ShouldSerializeCore(this);
		}

		[Category("Options"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content), XtraSerializableProperty(XtraSerializationVisibility.Content, XtraSerializationFlags.DefaultValue)]
		public TreeListOptionsView OptionsView { get {return optionsView;}}


		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false),
		Obsolete("You must use the OptionsSelection property instead")]
		public SelectionOptionsFlags SelectionOptions {
			get {return SelectionOptionsFlags.None;}
			set { 
				if(IsLoading) OptionsSelection.ConvertFromFlags(value);
			}
		}
		private bool ShouldSerializeOptionsSelection() {
			return OptionsSelection.ShouldSerializeCore(this);
		}
		[Category("Options"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content), XtraSerializableProperty(XtraSerializationVisibility.Content, XtraSerializationFlags.DefaultValue)]
		public TreeListOptionsSelection OptionsSelection { get {return optionsSelection;}}


		/// <summary>
		/// Besides converting the behavior flags, the MultiSelect bit is moved into
		/// OptionsSelection, so old layouts keep their selection mode.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Obsolete("You must use the OptionsBehavior property instead")]
		public BehaviorOptionsFlags BehaviorOptions {
			get {return BehaviorOptionsFlags.None;}
			set {
				if(!IsLoading) return;
				OptionsBehavior.ConvertFromFlags(value);
				OptionsSelection.SetMultiSelect((value & BehaviorOptionsFlags.MultiSelect) != 0);
			}
		}
	
		private bool ShouldSerializeOptionsBehavior() {
			return OptionsBehavior.ShouldSerializeCore(this);
		}
		[Category("Options"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content), XtraSerializableProperty(XtraSerializationVisibility.Content, XtraSerializationFlags.DefaultValue)]
		public TreeListOptionsBehavior OptionsBehavior { get {return optionsBehavior;} }
	
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false),
		Obsolete("You must use the OptionsPrint property instead")]
		public PrintOptionsFlags PrintOptions {
			get {return PrintOptionsFlags.None;}
			set { 
				if(IsLoading) OptionsPrint.ConvertFromFlags(value);
			}
		}
		private bool ShouldSerializeOptionsPrint() {
			return OptionsPrint.ShouldSerializeCore(this);
		}
		[Category("Options"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content), XtraSerializableProperty(XtraSerializationVisibility.Content, XtraSerializationFlags.DefaultValue)]
		public TreeListOptionsPrint OptionsPrint { get {return optionsPrint;}}

		[Obsolete("You must use the OptionsMenu property instead"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public MenuOptionsFlags MenuOptions {
			get {return MenuOptionsFlags.None;}
			set { 
				if(IsLoading) OptionsMenu.ConvertFromFlags(value);
			}
		}
		private bool ShouldSerializeOptionsMenu() {
			return OptionsMenu.ShouldSerializeCore(this);
		}
		[Category("Options"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content), XtraSerializableProperty(XtraSerializationVisibility.Content, XtraSerializationFlags.DefaultValue)]
		public TreeListOptionsMenu OptionsMenu { get {return optionsMenu;} }
		
		[DefaultValue(DevExpress.XtraEditors.Controls.BorderStyles.Default), Category("Appearance"), XtraSerializableProperty()]
		public DevExpress.XtraEditors.Controls.BorderStyles BorderStyle {
			get { return borderStyle; }
			set {
				if(BorderStyle == value) return;
				borderStyle = value;
				LayoutChanged();
			}
		}
		[DefaultValue(ShowButtonModeEnum.ShowForFocusedCell), Category("Appearance"), XtraSerializableProperty(), Localizable(true)]
		public ShowButtonModeEnum ShowButtonMode {
			get { return showButtonMode; }
			set {
				if(ShowButtonMode == value) return;
				showButtonMode = value;
				LayoutChanged();
			}
		}
		/// <summary>
		/// The getter returns -1 every time, and the setter discards any value.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		EditorBrowsable(EditorBrowsableState.Never), Obsolete]
		public int GroupButtonSize {
			get { return -1; }
			set { }
		}
		/// <summary>
		/// Values below 4 become -1. For example, 3 is stored as -1, while 4 is kept as 4. Setting
		/// 0 when the width is already -1 returns early with no layout change.
		/// </summary>
		[Category("Appearance"), DefaultValue(-1), XtraSerializableProperty()]
		public virtual int IndicatorWidth {
			get { return indicatorWidth; }
			set {
				if(value < 4) value = -1;
				if(IndicatorWidth == value) return;
				indicatorWidth = value;
				LayoutChanged();
			}
		}
		/// <summary>
		/// The value is clamped to 1 through 10: for example, 0 becomes 1 and 15 becomes 10.
		/// </summary>
		[Category("Appearance"), DefaultValue(1), XtraSerializableProperty(), Localizable(true)]
		public int PreviewLineCount {
			get {return previewLineCount;}
			set {
				if(value < 1) value = 1;
				if(value > 10) value = 10;
				if(PreviewLineCount == value) return;
				previewLineCount = value;
				LayoutChanged();
			}
		}
		/// <summary>
		/// The value is clamped to 3 through 30. Only an open customization form is resized, and no
		/// LayoutChanged call is made.
		/// </summary>
		[Category("Appearance"), DefaultValue(7), XtraSerializableProperty(), Localizable(true)]
		public int CustomizationRowCount {
			get { return customizationRowCount; }
			set {
				if(value < 3) value = 3;
				if(value > 30) value = 30;
				if(customizationRowCount == value) return;
				customizationRowCount = value;
				if(CustomizationForm != null) CustomizationForm.UpdateSize();
			}
		}
		protected virtual int MinRowHeight { get { return 8; } }
		/// <summary>
		/// -1 passes through as is; any other value below MinRowHeight is raised to it. With the
		/// base minimum of 8: 5 becomes 8, 0 becomes 8, -3 becomes 8, and -1 stays -1.
		/// </summary>
		internal int CheckRowHeight(int value) {
			if(value < MinRowHeight && value != -1) 
				value = MinRowHeight;
			return value;
		}
		[Localizable(true), DefaultValue(-1), Category("Appearance"), XtraSerializableProperty()]
		public int RowHeight {
			get { return rowHeight; }
			set { 
				value = CheckRowHeight(value);
				if(RowHeight == value) return;
				rowHeight = value;
				viewInfo.RC.NeedsRestore = true;
				LayoutChanged();
			}
		}

		/// <summary>
		/// Only values below -1 are corrected, so -5 becomes -1 while 0 is kept as 0, since there
		/// is no lower bound for heights of zero or more.
		/// </summary>
		[Localizable(true), DefaultValue(-1), Category("Appearance"), XtraSerializableProperty()]
		public int ColumnPanelRowHeight {
			get { return columnPanelRowHeight; }
			set { 
				if(value < -1) value = -1;
				if(ColumnPanelRowHeight == value) return;
				columnPanelRowHeight = value;
				viewInfo.RC.NeedsRestore = true;
				LayoutChanged();
			}
		}
		/// <summary>
		/// The value is clamped to 5 through 4000, for example 2 becomes 5. There is no early
		/// return and no layout update, because the delay is only used while dragging.
		/// </summary>
		[DefaultValue(1000), Localizable(true), Category("Behavior"), XtraSerializableProperty()]
		public int DragExpandDelay {
			get { return dragExpandDelay; }
			set {
				if(value < 5) value = 5;
				if(value > 4000) value = 4000;
				dragExpandDelay = value;
			}
		}
		#endregion
		#region Inner Properties
		[Browsable(false)]
		public TreeListCustomizationForm CustomizationForm { get { return customizationForm;} }
		[Browsable(false)]
		public TreeListNodesIterator NodesIterator { get { return nodesIterator; } }
		[Browsable(false)]
		public DevExpress.XtraTreeList.Painter.TreeListPainter Painter {get {return painter;}}
		
		[Browsable(false)]
		public TreeListState State { 
			get { return Handler.State; } 
		}
		[Browsable(false)]
		public bool IsUnboundMode { get {return Data.IsUnboundMode;} }
		[Browsable(false)]
		public virtual bool CanShowEditor {
			// The checks run from cheapest to costliest. The handler state must be Regular or
			// NodePressed, editing must be allowed, and both the focused row and focused cell must
			// be in range. For example, a FocusedRowIndex of -1 returns false. The focused column
			// must allow edits. Only then is ShowingEditor raised, so reading this property can
			// fire that event.
			get {
				if(State != TreeListState.Regular && State != TreeListState.NodePressed)
					return false;
				if(!OptionsBehavior.Editable) return false;
				if(FocusedRowIndex < 0 || FocusedRowIndex > RowCount - 1 || FocusedCellIndex < 0 || FocusedCellIndex > VisibleColumnCount - 1) return false;
				if(!FocusedColumn.OptionsColumn.AllowEdit) return false;
				bool cancel = false;
				RaiseShowingEditor(ref cancel);
				return !cancel;
			}
		}
		[Category("Behavior"), DefaultValue(false), XtraSerializableProperty(), Localizable(true)]
		public bool BestFitVisibleOnly { 
			get { return bestFitVisibleOnly; }
			set { bestFitVisibleOnly = value; }
		}
		/// <summary>
		/// Returns false when the control has no parent form.
		/// </summary>
		private bool TreeListFormDisposing {
			get {
				Form form = FindForm();
				return (form != null && form.Disposing);
			}
		}
		[Browsable(false)]
		public bool TreeListDisposing { get { return treeListDisposing; } }												
		[Browsable(false)]
		public TreeListMultiSelection Selection { get { return selection; } }
		#endregion
		#region ISupportLookAndFeel Members
		private bool ShouldSerializeLookAndFeel() { return LookAndFeel.ShouldSerialize(); }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Appearance")]
		public virtual UserLookAndFeel LookAndFeel { get { return lookAndFeel; } }
		protected internal UserLookAndFeel ElementsLookAndFeel{
			get { return elementsLookAndFeel; }
		}
		#endregion

		#region BoundMode ScrollBars
		/// <summary>
		/// Setting the current value returns early; any other value triggers a layout pass that
		/// shows or hides the horizontal bar.
		/// </summary>
		[DefaultValue(ScrollVisibility.Auto), XtraSerializableProperty(),Category("Layout")]
		[Localizable(true)]
		public ScrollVisibility HorzScrollVisibility {
			get { return horzScrollVisibility; }
			set {
				if(HorzScrollVisibility == value) return;
				horzScrollVisibility = value;
				LayoutChanged();
			}
		}
		#endregion
	}
}
