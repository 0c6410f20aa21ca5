/*
 * Keeps a tree list's view and behavior switches as boolean options, and reports single property
 * changes through a shared Changed event. Each property setter returns early when the value does
 * not change. Otherwise it stores the field and calls BooleanChanged, which builds the change
 * event. Bulk updates write fields directly between BeginUpdate and EndUpdate. Assign copies from
 * another options object, and ConvertFromFlags unpacks a bit-flag enum. EndUpdate sits in a
 * finally block, so the update scope closes even when a copy returns early or throws. Constructor
 * defaults match the DefaultValue attributes on the properties.
 */
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.Utils.Controls;
using DevExpress.Utils.Serializing;

namespace DevExpress.XtraTreeList {
	/// <summary>
	/// Shared base for both option classes. It supplies the boolean change helper and an internal
	/// route to the serialization check. The protected constructor means only derived classes
	/// create instances.
	/// </summary>
	public class BaseTreeListOptions : BaseOptions {
		protected BaseTreeListOptions() { }
		/// <summary>
		/// Internal event that forwards subscribers straight to the inherited ChangedCore, so only
		/// code in this assembly can listen for option changes.
		/// </summary>
		internal event BaseOptionChangedEventHandler Changed { add { ChangedCore += value; } remove { ChangedCore -= value; } }
		/// <summary>
		/// Reports the previous value as the negation of the new one. This is correct only because
		/// every setter calls it after an actual flip. For example, setting ShowPreview from false
		/// to true raises an event with name "ShowPreview", old value false and new value true.
		/// </summary>
		protected void BooleanChanged(string name, bool value) {
			OnChanged(new BaseOptionChangedEventArgs(name, !value, value));
		}
		/// <summary>
		/// Exposes the protected ShouldSerialize check, for a given owner component, to other code
		/// in the assembly. The answer comes entirely from the base class.
		/// </summary>
		protected internal bool ShouldSerializeCore(IComponent owner) { return ShouldSerialize(owner); }
	}
	/// <summary>
	/// Fifteen display switches for the tree list. Eight default to true and seven to false.
	/// </summary>
	public class TreeListOptionsView : BaseTreeListOptions {
		/// <summary>
		/// These names are passed as the property name in change events, and each equals its
		/// property's identifier. Listeners can match against the constants, so a renamed property
		/// should keep its constant in step.
		/// </summary>
		protected internal const string AutoWidthName = "AutoWidth";
		protected internal const string ShowColumnsName = "ShowColumns";
		protected internal const string ShowButtonsName = "ShowButtons";
		protected internal const string ShowHorzLinesName = "ShowHorzLines";
		protected internal const string ShowVertLinesName = "ShowVertLines";
		protected internal const string ShowIndicatorName = "ShowIndicator";
		protected internal const string ShowFocusedFrameName = "ShowFocusedFrame";
		protected internal const string ShowRootName = "ShowRoot";
		protected internal const string AutoCalcPreviewLineCountName = "AutoCalcPreviewLineCount";
		protected internal const string ShowSummaryFooterName = "ShowSummaryFooter";
		protected internal const string ShowRowFooterSummaryName = "ShowRowFooterSummary";
		protected internal const string ShowPreviewName = "ShowPreview";
		protected internal const string ShowIndentAsRowStyleName = "ShowIndentAsRowStyle";
		protected internal const string EnableAppearanceOddRowName = "EnableAppearanceOddRow";
		protected internal const string EnableAppearanceEvenRowName = "EnableAppearanceEvenRow";
		/// <summary>
		/// Backing fields for the properties below. Assign and ConvertFromFlags write these
		/// directly instead of going through the setters, so no per-property change event is raised
		/// for those writes.
		/// </summary>
		bool autoCalcPreviewLineCount, autoWidth, showButtons, showColumns, showSummaryFooter, showRowFooterSummary,
			showHorzLines, showIndicator, showPreview, showRoot, showVertLines, showIndentAsRowStyle, showFocusedFrame,
			enableAppearanceOddRow, enableAppearanceEvenRow;
		/// <summary>
		/// The defaults set here must agree with each property's DefaultValue attribute. Component
		/// designers treat a value equal to DefaultValue as unchanged and do not persist it, so a
		/// mismatch would make saved settings come back wrong.
		/// </summary>
		public TreeListOptionsView() {
			this.autoWidth = this.showColumns = this.showButtons = this.showHorzLines = this.showVertLines = this.showIndicator = this.showFocusedFrame = this.showRoot = true;
			this.autoCalcPreviewLineCount = this.showSummaryFooter = this.showRowFooterSummary = this.showPreview = this.showIndentAsRowStyle = this.enableAppearanceOddRow = this.enableAppearanceEvenRow = false;
		}
		/// <summary>
		/// Every property in this class follows the same pattern: compare, store, then notify under
		/// its matching name constant.
		/// </summary>
		[DefaultValue(true), XtraSerializableProperty]
		public virtual bool AutoWidth {
			get { return autoWidth; }
			set {
				// Returning early on an equal value keeps BooleanChanged's "old is the opposite of
				// new" rule true, and it avoids events for assignments that change nothing.
				if(AutoWidth == value) return;
				this.autoWidth = value;
				// Reads the property back after storing it, so the event carries the value that is
				// now held, even if a subclass overrides the getter.
				BooleanChanged(AutoWidthName, AutoWidth);
			}
		}
		[DefaultValue(true), XtraSerializableProperty]
		public virtual bool ShowColumns {
			get { return showColumns; }
			set {
				if(ShowColumns == value) return;
				this.showColumns = value;
				BooleanChanged(ShowColumnsName, ShowColumns);
			}
		}
		[DefaultValue(true), XtraSerializableProperty]
		public virtual bool ShowButtons {
			get { return showButtons; }
			set {
				if(ShowButtons == value) return;
				this.showButtons = value;
				BooleanChanged(ShowButtonsName, ShowButtons);
			}
		}
		[DefaultValue(true), XtraSerializableProperty]
		public virtual bool ShowHorzLines {
			get { return showHorzLines; }
			set {
				if(ShowHorzLines == value) return;
				this.showHorzLines = value;
				BooleanChanged(ShowHorzLinesName, ShowHorzLines);
			}
		}
		[DefaultValue(true), XtraSerializableProperty]
		public virtual bool ShowVertLines {
			get { return showVertLines; }
			set {
				if(ShowVertLines == value) return;
				this.showVertLines = value;
				BooleanChanged(ShowVertLinesName, ShowVertLines);
			}
		}
		[DefaultValue(true), XtraSerializableProperty]
		public virtual bool ShowIndicator {
			get { return showIndicator; }
			set {
				if(ShowIndicator == value) return;
				this.showIndicator = value;
				BooleanChanged(ShowIndicatorName, ShowIndicator);
			}
		}
		[DefaultValue(true), XtraSerializableProperty]
		public virtual bool ShowFocusedFrame {
			get { return showFocusedFrame; }
			set {
				if(ShowFocusedFrame == value) return;
				this.showFocusedFrame = value;
				BooleanChanged(ShowFocusedFrameName, ShowFocusedFrame);
			}
		}
		[DefaultValue(true), XtraSerializableProperty]
		public virtual bool ShowRoot {
			get { return showRoot; }
			set {
				if(ShowRoot == value) return;
				this.showRoot = value;
				BooleanChanged(ShowRootName, ShowRoot);
			}
		}
		/// <summary>
		/// The remaining view switches default to false. The constructor's second assignment chain
		/// sets them.
		/// </summary>
		[DefaultValue(false), XtraSerializableProperty]
		public virtual bool AutoCalcPreviewLineCount {
			get { return autoCalcPreviewLineCount; }
			set {
				if(AutoCalcPreviewLineCount == value) return;
				this.autoCalcPreviewLineCount = value;
				BooleanChanged(AutoCalcPreviewLineCountName, AutoCalcPreviewLineCount);
			}
		}
		[DefaultValue(false), XtraSerializableProperty]
		public virtual bool ShowSummaryFooter {
			get { return showSummaryFooter; }
			set {
				if(ShowSummaryFooter == value) return;
				this.showSummaryFooter = value;
				BooleanChanged(ShowSummaryFooterName, ShowSummaryFooter);
			}
		}
		[DefaultValue(false), XtraSerializableProperty]
		public virtual bool ShowRowFooterSummary {
			get { return showRowFooterSummary; }
			set {
				if(ShowRowFooterSummary == value) return;
				this.showRowFooterSummary = value;
				BooleanChanged(ShowRowFooterSummaryName, ShowRowFooterSummary);
			}
		}
		/// <summary>
		/// Setting this to its current value, for example false on a new instance, raises no event.
		/// </summary>
		[DefaultValue(false), XtraSerializableProperty]
		public virtual bool ShowPreview {
			get { return showPreview; }
			set {
				if(ShowPreview == value) return;
				this.showPreview = value;
				BooleanChanged(ShowPreviewName, ShowPreview);
			}
		}
		[DefaultValue(false), XtraSerializableProperty]
		public virtual bool ShowIndentAsRowStyle {
			get { return showIndentAsRowStyle; }
			set {
				if(ShowIndentAsRowStyle == value) return;
				this.showIndentAsRowStyle = value;
				BooleanChanged(ShowIndentAsRowStyleName, ShowIndentAsRowStyle);
			}
		}
		[DefaultValue(false), XtraSerializableProperty]
		public virtual bool EnableAppearanceOddRow {
			get { return enableAppearanceOddRow; }
			set {
				if(EnableAppearanceOddRow == value) return;
				this.enableAppearanceOddRow = value;
				BooleanChanged(EnableAppearanceOddRowName, EnableAppearanceOddRow);
			}
		}
		[DefaultValue(false), XtraSerializableProperty]
		public virtual bool EnableAppearanceEvenRow {
			get { return enableAppearanceEvenRow; }
			set {
				if(EnableAppearanceEvenRow == value) return;
				this.enableAppearanceEvenRow = value;
				BooleanChanged(EnableAppearanceEvenRowName, EnableAppearanceEvenRow);
			}
		}
		/// <summary>
		/// Copies every view switch from another options object inside one update scope. This gives
		/// listeners a single batched notification through EndUpdate instead of one event per
		/// field.
		/// </summary>
		public override void Assign(BaseOptions options) {
			BeginUpdate();
			try {
				// Lets the base class copy its own state first, whatever the concrete type of the
				// source.
				base.Assign(options);
				TreeListOptionsView source = options as TreeListOptionsView;
				// A source of another options type ends the copy here. Only the base state is
				// taken, and the finally block still calls EndUpdate.
				if(source == null) return;
				// Writes fields rather than properties, so no BooleanChanged event fires for these
				// individual changes.
				autoWidth = source.AutoWidth;
				showColumns = source.ShowColumns;
				showButtons = source.ShowButtons;
				showHorzLines = source.ShowHorzLines;
				showVertLines = source.ShowVertLines;
				showIndicator = source.ShowIndicator;
				showFocusedFrame = source.ShowFocusedFrame;
				showRoot = source.ShowRoot;
				autoCalcPreviewLineCount = source.AutoCalcPreviewLineCount;
				showSummaryFooter = source.ShowSummaryFooter;
				showRowFooterSummary = source.ShowRowFooterSummary;
				showPreview = source.ShowPreview;
				showIndentAsRowStyle = source.ShowIndentAsRowStyle;
				enableAppearanceOddRow = source.EnableAppearanceOddRow;
				enableAppearanceEvenRow = source.EnableAppearanceEvenRow;
			}
			finally {
				// Runs on every exit path, including the early return and exceptions, so each
				// BeginUpdate is always paired with an EndUpdate.
				EndUpdate();
			}
		}
		/// <summary>
		/// Rebuilds all fifteen view switches from a packed flag value. A switch is true exactly
		/// when its bit is set. For example, flags holding only AutoWidth and ShowRoot leave those
		/// two true and the other thirteen false.
		/// </summary>
		internal void ConvertFromFlags(ViewOptionsFlags flags) {
			BeginUpdate();
			try {
				// Masks one bit and compares with zero, so any other bits in flags do not affect
				// this field.
				this.autoWidth = (flags & ViewOptionsFlags.AutoWidth) != 0;
				this.showColumns = (flags & ViewOptionsFlags.ShowColumns) != 0;
				this.showButtons = (flags & ViewOptionsFlags.ShowButtons) != 0;
				this.showHorzLines = (flags & ViewOptionsFlags.ShowHorzLines) != 0;
				this.showVertLines = (flags & ViewOptionsFlags.ShowVertLines) != 0;
				this.showIndicator = (flags & ViewOptionsFlags.ShowIndicator) != 0;
				this.showFocusedFrame = (flags & ViewOptionsFlags.ShowFocusedFrame) != 0;
				this.showRoot = (flags & ViewOptionsFlags.ShowRoot) != 0;
				this.autoCalcPreviewLineCount = (flags & ViewOptionsFlags.AutoCalcPreviewLineCount) != 0;
				this.showSummaryFooter = (flags & ViewOptionsFlags.ShowSummaryFooter) != 0;
				this.showRowFooterSummary = (flags & ViewOptionsFlags.ShowRowFooterSummary) != 0;
				this.showPreview = (flags & ViewOptionsFlags.ShowPreview) != 0;
				this.showIndentAsRowStyle = (flags & ViewOptionsFlags.ShowIndentAsRowStyle) != 0;
				this.enableAppearanceOddRow = (flags & ViewOptionsFlags.EnableAppearanceOddRow) != 0;
				this.enableAppearanceEvenRow = (flags & ViewOptionsFlags.EnableAppearanceEvenRow) != 0;
			}
			finally {
				// Closes the update scope even if a flag test throws, so the object does not stay
				// in update mode.
				EndUpdate();
			}
		}
	}
	/// <summary>
	/// Twenty-two interaction switches for editing, dragging, focus and mouse handling. Fourteen
	/// default to true and eight to false.
	/// </summary>
	public class TreeListOptionsBehavior : BaseTreeListOptions {
		/// <summary>
		/// Change-event names for the behavior properties. As in the view options, each string
		/// equals its property's name.
		/// </summary>
		protected internal const string EditableName = "Editable";
		protected internal const string MoveOnEditName = "MoveOnEdit";
		protected internal const string ExpandNodeOnDragName = "ExpandNodeOnDrag";
		protected internal const string ResizeNodesName = "ResizeNodes";
		protected internal const string AutoSelectAllInEditorName = "AutoSelectAllInEditor";
		protected internal const string AutoNodeHeightName = "AutoNodeHeight";
		protected internal const string CloseEditorOnLostFocusName = "CloseEditorOnLostFocus";
		protected internal const string AutoChangeParentName = "AutoChangeParent";
		protected internal const string AutoPopulateColumnsName = "AutoPopulateColumns";
		protected internal const string KeepSelectedOnClickName = "KeepSelectedOnClick";
		protected internal const string SmartMouseHoverName = "SmartMouseHover";
		protected internal const string ShowToolTipsName = "ShowToolTips";
		protected internal const string AllowExpandOnDblClickName = "AllowExpandOnDblClick";
		protected internal const string PopulateServiceColumnsName = "PopulateServiceColumns";
		protected internal const string DragNodesName = "DragNodes";
		protected internal const string ShowEditorOnMouseUpName = "ShowEditorOnMouseUp";
		protected internal const string CanCloneNodesOnDropName = "CanCloneNodesOnDrop";
		protected internal const string UseTabKeyName = "UseTabKey";
		protected internal const string EnterMovesNextColumnName = "EnterMovesNextColumn";
		protected internal const string AutoMoveRowFocusName = "AutoMoveRowFocus";
		protected internal const string AutoFocusNewNodeName = "AutoFocusNewNode";
		protected internal const string ImmediateEditorName = "ImmediateEditor";
		/// <summary>
		/// Backing fields. Assign and ConvertFromFlags set them without raising per-property
		/// events.
		/// </summary>
		bool editable, moveOnEdit, populateServiceColumns, dragNodes, expandNodeOnDrag, showToolTips, resizeNodes, autoSelectAllInEditor, showEditorOnMouseUp, autoNodeHeight,
			canCloneNodesOnDrop, autoChangeParent, useTabKey, enterMovesNextColumn, autoMoveRowFocus, closeEditorOnLostFocus, keepSelectedOnClick, smartMouseHover,
			autoFocusNewNode, allowExpandOnDblClick, immediateEditor, autoPopulateColumns;
		/// <summary>
		/// The first chain sets the fourteen true defaults and the second sets the eight false
		/// ones. Both must stay in step with the DefaultValue attributes below.
		/// </summary>
		public TreeListOptionsBehavior() {
			this.editable = this.moveOnEdit = this.expandNodeOnDrag = resizeNodes = 
				this.autoSelectAllInEditor = this.autoNodeHeight = this.closeEditorOnLostFocus = this.autoChangeParent =
				this.keepSelectedOnClick = this.smartMouseHover = this.showToolTips = allowExpandOnDblClick = this.immediateEditor = this.autoPopulateColumns = true;
			this.populateServiceColumns = dragNodes = showEditorOnMouseUp = canCloneNodesOnDrop = autoFocusNewNode = useTabKey = enterMovesNextColumn = autoMoveRowFocus = false;
		}
		/// <summary>
		/// Same compare, store, notify pattern as the view options. An unchanged value returns
		/// before any event.
		/// </summary>
		[DefaultValue(true), XtraSerializableProperty]
		public virtual bool Editable {
			get { return editable; }
			set {
				if(Editable == value) return;
				this.editable = value;
				BooleanChanged(EditableName, Editable);
			}
		}
		[DefaultValue(true), XtraSerializableProperty]
		public virtual bool MoveOnEdit {
			get { return moveOnEdit; }
			set {
				if(MoveOnEdit == value) return;
				this.moveOnEdit = value;
				BooleanChanged(MoveOnEditName, MoveOnEdit);
			}
		}
		[DefaultValue(true), XtraSerializableProperty]
		public virtual bool ExpandNodeOnDrag {
			get { return expandNodeOnDrag; }
			set {
				if(ExpandNodeOnDrag == value) return;
				this.expandNodeOnDrag = value;
				BooleanChanged(ExpandNodeOnDragName, ExpandNodeOnDrag);
			}
		}
		[DefaultValue(true), XtraSerializableProperty]
		public virtual bool ResizeNodes {
			get { return resizeNodes; }
			set {
				if(ResizeNodes == value) return;
				this.resizeNodes = value;
				BooleanChanged(ResizeNodesName, ResizeNodes);
			}
		}
		[DefaultValue(true), XtraSerializableProperty]
		public virtual bool AutoSelectAllInEditor {
			get { return autoSelectAllInEditor; }
			set {
				if(AutoSelectAllInEditor == value) return;
				this.autoSelectAllInEditor = value;
				BooleanChanged(AutoSelectAllInEditorName, AutoSelectAllInEditor);
			}
		}
		[DefaultValue(true), XtraSerializableProperty]
		public virtual bool AutoNodeHeight {
			get { return autoNodeHeight; }
			set {
				if(AutoNodeHeight == value) return;
				this.autoNodeHeight = value;
				BooleanChanged(AutoNodeHeightName, AutoNodeHeight);
			}
		}
		[DefaultValue(true), XtraSerializableProperty]
		public virtual bool CloseEditorOnLostFocus {
			get { return closeEditorOnLostFocus; }
			set {
				if(CloseEditorOnLostFocus == value) return;
				this.closeEditorOnLostFocus = value;
				BooleanChanged(CloseEditorOnLostFocusName, CloseEditorOnLostFocus);
			}
		}
		[DefaultValue(true), XtraSerializableProperty]
		public virtual bool AutoChangeParent {
			get { return autoChangeParent; }
			set {
				if(AutoChangeParent == value) return;
				this.autoChangeParent = value;
				BooleanChanged(AutoChangeParentName, AutoChangeParent);
			}
		}
		[DefaultValue(true), XtraSerializableProperty]
		public virtual bool AutoPopulateColumns {
			get { return autoPopulateColumns; }
			set {
				if(AutoPopulateColumns == value) return;
				this.autoPopulateColumns = value;
				BooleanChanged(AutoPopulateColumnsName, AutoPopulateColumns);
			}
		}
		[DefaultValue(true), XtraSerializableProperty]
		public virtual bool KeepSelectedOnClick {
			get { return keepSelectedOnClick; }
			set {
				if(KeepSelectedOnClick == value) return;
				this.keepSelectedOnClick = value;
				BooleanChanged(KeepSelectedOnClickName, KeepSelectedOnClick);
			}
		}
		[DefaultValue(true), XtraSerializableProperty]
		public virtual bool SmartMouseHover {
			get { return smartMouseHover; }
			set {
				if(SmartMouseHover == value) return;
				this.smartMouseHover = value;
				BooleanChanged(SmartMouseHoverName, SmartMouseHover);
			}
		}
		[DefaultValue(true), XtraSerializableProperty]
		public virtual bool ShowToolTips {
			get { return showToolTips; }
			set {
				if(ShowToolTips == value) return;
				this.showToolTips = value;
				BooleanChanged(ShowToolTipsName, ShowToolTips);
			}
		}
		[DefaultValue(true), XtraSerializableProperty]
		public virtual bool AllowExpandOnDblClick {
			get { return allowExpandOnDblClick; }
			set {
				if(AllowExpandOnDblClick == value) return;
				this.allowExpandOnDblClick = value;
				BooleanChanged(AllowExpandOnDblClickName, AllowExpandOnDblClick);
			}
		}
		[DefaultValue(true), XtraSerializableProperty]
		public virtual bool ImmediateEditor {
			get { return immediateEditor; }
			set {
				if(ImmediateEditor == value) return;
				this.immediateEditor = value;
				BooleanChanged(ImmediateEditorName, ImmediateEditor);
			}
		}
		/// <summary>
		/// From here on the properties default to false, matching the constructor's second
		/// assignment chain.
		/// </summary>
		[DefaultValue(false), XtraSerializableProperty]
		public virtual bool PopulateServiceColumns {
			get { return populateServiceColumns; }
			set {
				if(PopulateServiceColumns == value) return;
				this.populateServiceColumns = value;
				BooleanChanged(PopulateServiceColumnsName, PopulateServiceColumns);
			}
		}
		[DefaultValue(false), XtraSerializableProperty]
		public virtual bool DragNodes {
			get { return dragNodes; }
			set {
				if(DragNodes == value) return;
				this.dragNodes = value;
				BooleanChanged(DragNodesName, DragNodes);
			}
		}
		[DefaultValue(false), XtraSerializableProperty]
		public virtual bool ShowEditorOnMouseUp {
			get { return showEditorOnMouseUp; }
			set {
				if(ShowEditorOnMouseUp == value) return;
				this.showEditorOnMouseUp = value;
				BooleanChanged(ShowEditorOnMouseUpName, ShowEditorOnMouseUp);
			}
		}
		[DefaultValue(false), XtraSerializableProperty]
		public virtual bool CanCloneNodesOnDrop {
			get { return canCloneNodesOnDrop; }
			set {
				if(CanCloneNodesOnDrop == value) return;
				this.canCloneNodesOnDrop = value;
				BooleanChanged(CanCloneNodesOnDropName, CanCloneNodesOnDrop);
			}
		}
		[DefaultValue(false), XtraSerializableProperty]
		public virtual bool UseTabKey {
			get { return useTabKey; }
			set {
				if(UseTabKey == value) return;
				this.useTabKey = value;
				BooleanChanged(UseTabKeyName, UseTabKey);
			}
		}
		[DefaultValue(false), XtraSerializableProperty]
		public virtual bool EnterMovesNextColumn {
			get { return enterMovesNextColumn; }
			set {
				if(EnterMovesNextColumn == value) return;
				this.enterMovesNextColumn = value;
				BooleanChanged(EnterMovesNextColumnName, EnterMovesNextColumn);
			}
		}
		[DefaultValue(false), XtraSerializableProperty]
		public virtual bool AutoMoveRowFocus {
			get { return autoMoveRowFocus; }
			set {
				if(AutoMoveRowFocus == value) return;
				this.autoMoveRowFocus = value;
				BooleanChanged(AutoMoveRowFocusName, AutoMoveRowFocus);
			}
		}
		[DefaultValue(false), XtraSerializableProperty]
		public virtual bool AutoFocusNewNode {
			get { return autoFocusNewNode; }
			set {
				if(AutoFocusNewNode == value) return;
				this.autoFocusNewNode = value;
				BooleanChanged(AutoFocusNewNodeName, AutoFocusNewNode);
			}
		}
		/// <summary>
		/// Copies all twenty-two behavior switches from another behavior options object inside one
		/// update scope. Base state is copied first.
		/// </summary>
		public override void Assign(BaseOptions options) {
			BeginUpdate();
			try {
				base.Assign(options);
				TreeListOptionsBehavior source = options as TreeListOptionsBehavior;
				// A source that is not behavior options stops after the base copy. The finally
				// block still ends the update.
				if(source == null) return;
				editable = source.Editable;
				moveOnEdit = source.MoveOnEdit;
				expandNodeOnDrag = source.ExpandNodeOnDrag;
				resizeNodes = source.ResizeNodes;
				autoSelectAllInEditor = source.AutoSelectAllInEditor;
				autoNodeHeight = source.AutoNodeHeight;
				closeEditorOnLostFocus = source.CloseEditorOnLostFocus;
				autoChangeParent = source.AutoChangeParent;
				autoPopulateColumns = source.AutoPopulateColumns;
				keepSelectedOnClick = source.KeepSelectedOnClick;
				smartMouseHover = source.SmartMouseHover;
				showToolTips = source.ShowToolTips;
				populateServiceColumns = source.PopulateServiceColumns;
				dragNodes = source.DragNodes;
				// Unlike its neighbours, this line assigns through the property setter, so an
				// actual change here passes through BooleanChanged.
				ShowEditorOnMouseUp = source.ShowEditorOnMouseUp;
				canCloneNodesOnDrop = source.CanCloneNodesOnDrop;
				useTabKey = source.UseTabKey;
				enterMovesNextColumn = source.EnterMovesNextColumn;
				autoMoveRowFocus = source.AutoMoveRowFocus;
				autoFocusNewNode = source.AutoFocusNewNode;
				allowExpandOnDblClick = source.AllowExpandOnDblClick;
				immediateEditor = source.ImmediateEditor;
			}
			finally {
				EndUpdate();
			}
		}
		/// <summary>
		/// Unpacks eighteen behavior switches from a flag value. AutoPopulateColumns,
		/// AutoFocusNewNode, AllowExpandOnDblClick and ImmediateEditor are not read from the flags,
		/// so they keep whatever values they had before the call.
		/// </summary>
		internal void ConvertFromFlags(BehaviorOptionsFlags flags) {
			BeginUpdate();
			try {
				// Each switch is true only when its own bit is set in flags. A flags value of zero
				// turns all eighteen handled switches off.
				this.editable = (flags & BehaviorOptionsFlags.Editable) != 0;
				this.moveOnEdit = (flags & BehaviorOptionsFlags.MoveOnEdit) != 0;
				this.expandNodeOnDrag = (flags & BehaviorOptionsFlags.ExpandNodeOnDrag) != 0;
				this.resizeNodes = (flags & BehaviorOptionsFlags.ResizeNodes) != 0;
				this.autoSelectAllInEditor = (flags & BehaviorOptionsFlags.AutoSelectAllInEditor) != 0;
				this.autoNodeHeight = (flags & BehaviorOptionsFlags.AutoNodeHeight) != 0;
				this.closeEditorOnLostFocus = (flags & BehaviorOptionsFlags.CloseEditorOnLostFocus) != 0;
				this.autoChangeParent = (flags & BehaviorOptionsFlags.AutoChangeParent) != 0;
				this.keepSelectedOnClick = (flags & BehaviorOptionsFlags.KeepSelectedOnClick) != 0;
				this.smartMouseHover = (flags & BehaviorOptionsFlags.SmartMouseHover) != 0;
				this.showToolTips = (flags & BehaviorOptionsFlags.ShowToolTips) != 0;
				this.populateServiceColumns = (flags & BehaviorOptionsFlags.PopulateServiceColumns) != 0;
				this.dragNodes = (flags & BehaviorOptionsFlags.DragNodes) != 0;
				// The field for ShowEditorOnMouseUp is read from the MouseUpEditorActivation bit,
				// whose name differs from the property's.
				this.showEditorOnMouseUp = (flags & BehaviorOptionsFlags.MouseUpEditorActivation) != 0;
				this.canCloneNodesOnDrop = (flags & BehaviorOptionsFlags.CanCloneNodesOnDrop) != 0;
				this.useTabKey = (flags & BehaviorOptionsFlags.UseTabKey) != 0;
				this.enterMovesNextColumn = (flags & BehaviorOptionsFlags.EnterMovesNextColumn) != 0;
				this.autoMoveRowFocus = (flags & BehaviorOptionsFlags.AutoMoveRowFocus) != 0;
			}
			finally {
				// EndUpdate in finally pairs with the BeginUpdate above on every exit path.
				EndUpdate();
			}
		}
	}
}
