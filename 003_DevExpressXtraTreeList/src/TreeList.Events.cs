/*
 * Declares the tree list's events and the methods that raise them. Every event keeps its handlers
 * in the Events handler list under its own key, and a raise method fetches the combined delegate
 * by that key and calls it only when one exists. Several raise methods take ref parameters: the
 * current value goes into the event args, handlers may change it, and the args' value is written
 * back. With no handler, the value passes through untouched. Screen and print variants of preview
 * text and custom summaries share one helper each and differ only in the key.
 */
using System;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList {
	public partial class TreeList {
		#region Events
		/// <summary>
		/// Shares its handler type with CellValueChanged but has its own key, so a handler added
		/// here is never called for CellValueChanged.
		/// </summary>
		public event CellValueChangedEventHandler CellValueChanging {
			add { Events.AddHandler(cellValueChanging, value); }
			remove { Events.RemoveHandler(cellValueChanging, value); }
		}
		/// <summary>
		/// Raised with whatever args object the caller built, so the caller can read back anything
		/// handlers changed in it.
		/// </summary>
		public event CellValueChangedEventHandler CellValueChanged {
			add { Events.AddHandler(cellValueChanged, value); }
			remove { Events.RemoveHandler(cellValueChanged, value); }
		}
		/// <summary>
		/// Handlers receive fresh args that wrap only the changed column.
		/// </summary>
		public event ColumnChangedEventHandler ColumnChanged {
			add { Events.AddHandler(columnChanged, value); }
			remove { Events.RemoveHandler(columnChanged, value); }
		}
		/// <summary>
		/// Handlers fill in the args the caller passes; the image choice is read back by the caller
		/// from that same object.
		/// </summary>
		public event GetStateImageEventHandler GetStateImage {
			add { Events.AddHandler(getStateImage, value); }
			remove { Events.RemoveHandler(getStateImage, value); }
		}
		public event GetSelectImageEventHandler GetSelectImage {
			add { Events.AddHandler(getSelectImage, value); }
			remove { Events.RemoveHandler(getSelectImage, value); }
		}
		/// <summary>
		/// Handlers get the current preview text and may replace it, and the replacement becomes
		/// the caller's text.
		/// </summary>
		public event GetPreviewTextEventHandler GetPreviewText {
			add { Events.AddHandler(getPreviewText, value); }
			remove { Events.RemoveHandler(getPreviewText, value); }
		}
		/// <summary>
		/// Separate from GetPreviewText so printed previews can differ from screen ones; both run
		/// through RaisePreviewText, each with its own key.
		/// </summary>
		public event GetPreviewTextEventHandler GetPrintPreviewText {
			add { Events.AddHandler(getPrintPreviewText, value); }
			remove { Events.RemoveHandler(getPrintPreviewText, value); }
		}
		/// <summary>
		/// The print counterpart of GetCustomSummaryValue; both go through RaiseSummaryValue and
		/// only the key differs.
		/// </summary>
		public event GetCustomSummaryValueEventHandler GetPrintCustomSummaryValue {
			add { Events.AddHandler(getPrintCustomSummaryValue, value); }
			remove { Events.RemoveHandler(getPrintCustomSummaryValue, value); }
		}
		public event GetCustomSummaryValueEventHandler GetCustomSummaryValue {
			add { Events.AddHandler(getCustomSummaryValue, value); }
			remove { Events.RemoveHandler(getCustomSummaryValue, value); }
		}
		/// <summary>
		/// Handlers choose the cell's repository item through the args' RepositoryItem, which
		/// RaiseGetCustomNodeCellEdit copies back to the caller.
		/// </summary>
		public event GetCustomNodeCellEditEventHandler CustomNodeCellEdit {
			add { Events.AddHandler(customNodeCellEdit, value); }
			remove { Events.RemoveHandler(customNodeCellEdit, value); }
		}
		/// <summary>
		/// Raised by RaiseGetCustomNodeCellStyle, which returns the args' Appearance whether or not
		/// any handler is attached.
		/// </summary>
		public event GetCustomNodeCellStyleEventHandler NodeCellStyle {
			add { Events.AddHandler(nodeCellStyle, value); }
			remove { Events.RemoveHandler(nodeCellStyle, value); }
		}
		public event GetNodeDisplayValueEventHandler GetNodeDisplayValue {
			add { Events.AddHandler(getNodeDisplayValue, value); }
			remove { Events.RemoveHandler(getNodeDisplayValue, value); }
		}
		/// <summary>
		/// Handlers can veto through CanExpand, which starts with the caller's value.
		/// </summary>
		public event BeforeExpandEventHandler BeforeExpand {
			add { Events.AddHandler(beforeExpand, value); }
			remove { Events.RemoveHandler(beforeExpand, value); }
		}
		public event BeforeCollapseEventHandler BeforeCollapse {
			add { Events.AddHandler(beforeCollapse, value); }
			remove { Events.RemoveHandler(beforeCollapse, value); }
		}
		public event BeforeDragNodeEventHandler BeforeDragNode {
			add { Events.AddHandler(beforeDragNode, value); }
			remove { Events.RemoveHandler(beforeDragNode, value); }
		}
		/// <summary>
		/// Handlers see both the node losing focus and the one about to gain it, and can refuse
		/// through CanFocus.
		/// </summary>
		public event BeforeFocusNodeEventHandler BeforeFocusNode {
			add { Events.AddHandler(beforeFocusNode, value); }
			remove { Events.RemoveHandler(beforeFocusNode, value); }
		}
		/// <summary>
		/// The After events carry only the node and return nothing to the caller.
		/// </summary>
		public event NodeEventHandler AfterExpand {
			add { Events.AddHandler(afterExpand, value); }
			remove { Events.RemoveHandler(afterExpand, value); }
		}
		public event NodeEventHandler AfterCollapse {
			add { Events.AddHandler(afterCollapse, value); }
			remove { Events.RemoveHandler(afterCollapse, value); }
		}
		/// <summary>
		/// Adding the same handler twice makes it run twice, and removing a handler that was never
		/// added leaves the list unchanged.
		/// </summary>
		public event NodeEventHandler AfterDragNode {
			add { Events.AddHandler(afterDragNode, value); }
			remove { Events.RemoveHandler(afterDragNode, value); }
		}
		public event NodeEventHandler AfterFocusNode {
			add { Events.AddHandler(afterFocusNode, value); }
			remove { Events.RemoveHandler(afterFocusNode, value); }
		}
		public event CalcNodeHeightEventHandler CalcNodeHeight {
			add { Events.AddHandler(calcNodeHeight, value); }
			remove { Events.RemoveHandler(calcNodeHeight, value); }
		}
		public event CalcNodeDragImageIndexEventHandler CalcNodeDragImageIndex {
			add { Events.AddHandler(calcNodeDragImageIndex, value); }
			remove { Events.RemoveHandler(calcNodeDragImageIndex, value); }
		}
		/// <summary>
		/// Handlers receive the node together with the kind of change.
		/// </summary>
		public event NodeChangedEventHandler NodeChanged {
			add { Events.AddHandler(nodeChanged, value); }
			remove { Events.RemoveHandler(nodeChanged, value); }
		}
		/// <summary>
		/// Handlers are not called at all while IsFocusedNodeChangedLocked is true.
		/// </summary>
		public event FocusedNodeChangedEventHandler FocusedNodeChanged {
			add { Events.AddHandler(focusedNodeChanged, value); }
			remove { Events.RemoveHandler(focusedNodeChanged, value); }
		}
		/// <summary>
		/// Handlers receive column objects, not the indexes RaiseFocusedColumnChanged is called
		/// with.
		/// </summary>
		public event FocusedColumnChangedEventHandler FocusedColumnChanged {
			add { Events.AddHandler(focusedColumnChanged, value); }
			remove { Events.RemoveHandler(focusedColumnChanged, value); }
		}
		/// <summary>
		/// The caller supplies the comparison args and reads the result back from them after
		/// handlers ran.
		/// </summary>
		public event CompareNodeValuesEventHandler CompareNodeValues {
			add { Events.AddHandler(compareNodeValues, value); }
			remove { Events.RemoveHandler(compareNodeValues, value); }
		}
		public event BaseContainerValidateEditorEventHandler ValidatingEditor {
			add { Events.AddHandler(validatingEditor, value); }
			remove { Events.RemoveHandler(validatingEditor, value); }
		}
		/// <summary>
		/// Like ValidatingEditor, this passes the caller's args through unchanged for handlers to
		/// mark.
		/// </summary>
		public event ValidateNodeEventHandler ValidateNode {
			add { Events.AddHandler(validateNode, value); }
			remove { Events.RemoveHandler(validateNode, value); }
		}
		/// <summary>
		/// The two exception events hand the caller's args to handlers, and any decision they
		/// record there is read back by the caller.
		/// </summary>
		public event InvalidValueExceptionEventHandler InvalidValueException {
			add { Events.AddHandler(invalidValueException, value); }
			remove { Events.RemoveHandler(invalidValueException, value); }
		}
		public event InvalidNodeExceptionEventHandler InvalidNodeException {
			add { Events.AddHandler(invalidNodeException, value); }
			remove { Events.RemoveHandler(invalidNodeException, value); }
		}
		/// <summary>
		/// Plain EventHandler events are raised through RaiseEventHandler with EventArgs.Empty, so
		/// handlers get no data beyond the sender.
		/// </summary>
		public event EventHandler SelectionChanged {
			add { Events.AddHandler(selectionChanged, value); }
			remove { Events.RemoveHandler(selectionChanged, value); }
		}
		public event EventHandler StateChanged {
			add { Events.AddHandler(stateChanged, value); }
			remove { Events.RemoveHandler(stateChanged, value); }
		}
		public event EventHandler DragCancelNode {
			add { Events.AddHandler(dragCancelNode, value); }
			remove { Events.RemoveHandler(dragCancelNode, value); }
		}
		public event EventHandler ShowCustomizationForm {
			add { Events.AddHandler(showCustomizationForm, value); }
			remove { Events.RemoveHandler(showCustomizationForm, value); }
		}
		public event EventHandler HideCustomizationForm {
			add { Events.AddHandler(hideCustomizationForm, value); }
			remove { Events.RemoveHandler(hideCustomizationForm, value); }
		}
		public event EventHandler ColumnButtonClick {
			add { Events.AddHandler(columnButtonClick, value); }
			remove { Events.RemoveHandler(columnButtonClick, value); }
		}
		public event EventHandler ShownEditor {
			add { Events.AddHandler(shownEditor, value); }
			remove { Events.RemoveHandler(shownEditor, value); }
		}
		public event EventHandler HiddenEditor {
			add { Events.AddHandler(hiddenEditor, value); }
			remove { Events.RemoveHandler(hiddenEditor, value); }
		}
		/// <summary>
		/// The custom draw events pass the caller's args straight to handlers; whatever handlers
		/// set on them is read by the caller afterwards.
		/// </summary>
		public event CustomDrawNodeIndicatorEventHandler CustomDrawNodeIndicator {
			add { Events.AddHandler(customDrawNodeIndicator, value); }
			remove { Events.RemoveHandler(customDrawNodeIndicator, value); }
		}
		public event CustomDrawNodeImagesEventHandler CustomDrawNodeImages {
			add { Events.AddHandler(customDrawNodeImages, value); }
			remove { Events.RemoveHandler(customDrawNodeImages, value); }
		}
		public event CustomDrawColumnHeaderEventHandler CustomDrawColumnHeader {
			add { Events.AddHandler(customDrawColumnHeader, value); }
			remove { Events.RemoveHandler(customDrawColumnHeader, value); }
		}
		public event CustomDrawNodePreviewEventHandler CustomDrawNodePreview {
			add { Events.AddHandler(customDrawNodePreview, value); }
			remove { Events.RemoveHandler(customDrawNodePreview, value); }
		}
		public event CustomDrawNodeButtonEventHandler CustomDrawNodeButton {
			add { Events.AddHandler(customDrawNodeButton, value); }
			remove { Events.RemoveHandler(customDrawNodeButton, value); }
		}
		public event CustomDrawNodeCellEventHandler CustomDrawNodeCell {
			add { Events.AddHandler(customDrawNodeCell, value); }
			remove { Events.RemoveHandler(customDrawNodeCell, value); }
		}
		/// <summary>
		/// Its raise method accepts the general CustomDrawEventArgs, although the event's handler
		/// type is CustomDrawFooterEventHandler.
		/// </summary>
		public event CustomDrawFooterEventHandler CustomDrawFooter {
			add { Events.AddHandler(customDrawFooter, value); }
			remove { Events.RemoveHandler(customDrawFooter, value); }
		}
		public event CustomDrawRowFooterEventHandler CustomDrawRowFooter {
			add { Events.AddHandler(customDrawRowFooter, value); }
			remove { Events.RemoveHandler(customDrawRowFooter, value); }
		}
		public event CustomDrawFooterCellEventHandler CustomDrawFooterCell {
			add { Events.AddHandler(customDrawFooterCell, value); }
			remove { Events.RemoveHandler(customDrawFooterCell, value); }
		}
		public event CustomDrawRowFooterCellEventHandler CustomDrawRowFooterCell {
			add { Events.AddHandler(customDrawRowFooterCell, value); }
			remove { Events.RemoveHandler(customDrawRowFooterCell, value); }
		}
		public event CustomDrawEmptyAreaEventHandler CustomDrawEmptyArea {
			add { Events.AddHandler(customDrawEmptyArea, value); }
			remove { Events.RemoveHandler(customDrawEmptyArea, value); }
		}
		public event CustomDrawNodeIndentEventHandler CustomDrawNodeIndent {
			add { Events.AddHandler(customDrawNodeIndent, value); }
			remove { Events.RemoveHandler(customDrawNodeIndent, value); }
		}
		/// <summary>
		/// Handlers receive the caller's menu item args as they are.
		/// </summary>
		public event TreeListMenuItemClickEventHandler TreeListMenuItemClick {
			add { Events.AddHandler(treelistMenuItemClick, value); }
			remove { Events.RemoveHandler(treelistMenuItemClick, value); }
		}
		public event TreeListMenuEventHandler ShowTreeListMenu {
			add { Events.AddHandler(showTreeListMenu, value); }
			remove { Events.RemoveHandler(showTreeListMenu, value); }
		}
		public event EventHandler LeftCoordChanged {
			add { Events.AddHandler(leftCoordChanged, value); }
			remove { Events.RemoveHandler(leftCoordChanged, value); }
		}
		public event EventHandler TopVisibleNodeIndexChanged {
			add { Events.AddHandler(topVisibleNodeIndexChanged, value); }
			remove { Events.RemoveHandler(topVisibleNodeIndexChanged, value); }
		}
		/// <summary>
		/// StateImageClick and SelectImageClick share NodeClickEventHandler but use separate keys,
		/// so each click kind reaches only its own handlers.
		/// </summary>
		public event NodeClickEventHandler StateImageClick {
			add { Events.AddHandler(stateImageClick, value); }
			remove { Events.RemoveHandler(stateImageClick, value); }
		}
		public event NodeClickEventHandler SelectImageClick {
			add { Events.AddHandler(selectImageClick, value); }
			remove { Events.RemoveHandler(selectImageClick, value); }
		}
		public event EventHandler DefaultPaintHelperChanged {
			add { Events.AddHandler(defaultPaintHelperChanged, value); }
			remove { Events.RemoveHandler(defaultPaintHelperChanged, value); }
		}
		/// <summary>
		/// Handlers set Cancel, which starts from the caller's flag and is copied back by
		/// RaiseShowingEditor.
		/// </summary>
		public event CancelEventHandler ShowingEditor {
			add { Events.AddHandler(showingEditor, value); }
			remove { Events.RemoveHandler(showingEditor, value); }
		}
		public event EventHandler NodesReloaded {
			add { Events.AddHandler(nodesReloaded, value); }
			remove { Events.RemoveHandler(nodesReloaded, value); }
		}
		/// <summary>
		/// The caller supplies the args and reads from them whatever node a handler placed there.
		/// </summary>
		public event CreateCustomNodeEventHandler CreateCustomNode {
			add { Events.AddHandler(createCustomNode, value); }
			remove { Events.RemoveHandler(createCustomNode, value); }
		}
		/// <summary>
		/// StartSorting and EndSorting have separate keys and separate raise methods, so a handler
		/// added to one never runs for the other.
		/// </summary>
		public event EventHandler StartSorting {
			add { Events.AddHandler(startSorting, value); }
			remove { Events.RemoveHandler(startSorting, value); }
		}
		public event EventHandler EndSorting {
			add { Events.AddHandler(endSorting, value); }
			remove { Events.RemoveHandler(endSorting, value); }
		}
		public event EventHandler LayoutUpdated {
			add { Events.AddHandler(layoutUpdated, value); }
			remove { Events.RemoveHandler(layoutUpdated, value); }
		}
		/// <summary>
		/// LayoutUpgrade and BeforeLoadLayout pass caller-built args through, and the caller reads
		/// any decision back from them.
		/// </summary>
		public event LayoutUpgradeEventHandler LayoutUpgrade {
			add { Events.AddHandler(layoutUpgrade, value); }
			remove { Events.RemoveHandler(layoutUpgrade, value); }
		}
		public event LayoutAllowEventHandler BeforeLoadLayout {
			add { Events.AddHandler(beforeLoadLayout, value); }
			remove { Events.RemoveHandler(beforeLoadLayout, value); }
		}
		#endregion
		#region Raise methods
		/// <summary>
		/// Events[key] yields null when no handler was ever added or all were removed, and then
		/// nothing is raised.
		/// </summary>
		void RaiseEventHandler(object key) {
			// The cast requires every key raised through here to hold EventHandler delegates; a
			// key holding another delegate type would throw InvalidCastException.
			EventHandler handler = (EventHandler)Events[key];
			if(handler != null) handler(this, EventArgs.Empty);
		}
		/// <summary>
		/// Args are built only when a handler exists, so raising with no subscribers allocates
		/// nothing.
		/// </summary>
		protected internal virtual void RaiseColumnChanged(TreeListColumn column) {
			ColumnChangedEventHandler handler = (ColumnChangedEventHandler)Events[columnChanged];
			if(handler != null) handler(this, new ColumnChangedEventArgs(column));
		}
		/// <summary>
		/// text goes in and is replaced by the helper's result; with no handler the same string is
		/// written back.
		/// </summary>
		protected internal virtual void RaiseGetPreviewText(TreeListNode node, ref string text) { text = RaisePreviewText(getPreviewText, node, text); }
		protected internal virtual void RaiseGetPrintPreviewText(TreeListNode node, ref string text) { text = RaisePreviewText(getPrintPreviewText, node, text); }
		/// <summary>
		/// Example: text "abc" and a handler that sets PreviewText to "xyz" give "xyz"; with no
		/// handler "abc" comes back.
		/// </summary>
		string RaisePreviewText(object key, TreeListNode node, string text) {
			GetPreviewTextEventHandler handler = (GetPreviewTextEventHandler)Events[key];
			// Returns before building args, so with no handler the text is left exactly as passed.
			if(handler == null) return text;
			GetPreviewTextEventArgs e = new GetPreviewTextEventArgs(node, text);
			handler(this, e);
			return e.PreviewText;
		}
		/// <summary>
		/// value is replaced by the helper's result, and with no handler the caller's value comes
		/// back unchanged.
		/// </summary>
		protected internal virtual void RaiseGetCustomSummaryValue(TreeListNodes nodes, TreeListColumn column, ref object value) { value = RaiseSummaryValue(getCustomSummaryValue, nodes, column, value); }
		protected internal virtual void RaiseGetPrintCustomSummaryValue(TreeListNodes nodes, TreeListColumn column, ref object value) { value = RaiseSummaryValue(getPrintCustomSummaryValue, nodes, column, value); }
		/// <summary>
		/// The computed value is placed in CustomValue before handlers run, so a handler can read
		/// it, keep it or overwrite it. The result is whatever CustomValue holds afterwards.
		/// </summary>
		object RaiseSummaryValue(object key, TreeListNodes nodes, TreeListColumn column, object value) {
			GetCustomSummaryValueEventHandler handler = (GetCustomSummaryValueEventHandler)Events[key];
			if(handler == null) return value;
			GetCustomSummaryValueEventArgs e = new GetCustomSummaryValueEventArgs(nodes, column);
			e.CustomValue = value;
			handler(this, e);
			return e.CustomValue;
		}
		/// <summary>
		/// Unlike the other ref helpers, the caller builds the args. item is overwritten from
		/// e.RepositoryItem only when a handler exists, so with none the caller's item stays as
		/// passed.
		/// </summary>
		protected internal virtual void RaiseGetCustomNodeCellEdit(GetCustomNodeCellEditEventArgs e, ref RepositoryItem item) {
			GetCustomNodeCellEditEventHandler handler = (GetCustomNodeCellEditEventHandler)Events[customNodeCellEdit];
			if(handler == null) return;
			handler(this, e);
			item = e.RepositoryItem;
		}
		/// <summary>
		/// Always returns e.Appearance, with or without a handler, so e must not be null: reading
		/// Appearance from null args throws NullReferenceException.
		/// </summary>
		protected internal virtual AppearanceObject RaiseGetCustomNodeCellStyle(GetCustomNodeCellStyleEventArgs e) {
			GetCustomNodeCellStyleEventHandler handler = (GetCustomNodeCellStyleEventHandler)Events[nodeCellStyle];
			if(handler != null) handler(this, e);
			return e.Appearance;
		}
		/// <summary>
		/// canExpand seeds the args and comes back from CanExpand. Example: called with true and a
		/// handler that sets CanExpand to false, canExpand becomes false. With no handler it keeps
		/// its value.
		/// </summary>
		protected internal virtual void RaiseBeforeExpand(TreeListNode node, ref bool canExpand) {
			BeforeExpandEventHandler handler = (BeforeExpandEventHandler)Events[beforeExpand];
			if(handler == null) return;
			BeforeExpandEventArgs e = new BeforeExpandEventArgs(node, canExpand);
			handler(this, e);
			canExpand = e.CanExpand;
		}
		/// <summary>
		/// Same ref round trip as RaiseBeforeExpand, through CanCollapse.
		/// </summary>
		protected internal virtual void RaiseBeforeCollapse(TreeListNode node, ref bool canCollapse) {
			BeforeCollapseEventHandler handler = (BeforeCollapseEventHandler)Events[beforeCollapse];
			if(handler == null) return;
			BeforeCollapseEventArgs e = new BeforeCollapseEventArgs(node, canCollapse);
			handler(this, e);
			canCollapse = e.CanCollapse;
		}
		/// <summary>
		/// Same round trip through CanDrag; with no handler the caller's permission is left as
		/// passed.
		/// </summary>
		protected internal virtual void RaiseBeforeDragNode(TreeListNode node, ref bool canDrag) {
			BeforeDragNodeEventHandler handler = (BeforeDragNodeEventHandler)Events[beforeDragNode];
			if(handler == null) return;
			BeforeDragNodeEventArgs e = new BeforeDragNodeEventArgs(node, canDrag);
			handler(this, e);
			canDrag = e.CanDrag;
		}
		/// <summary>
		/// canFocus starts as the caller's value and takes the args' CanFocus after handlers ran.
		/// </summary>
		protected internal virtual void RaiseBeforeFocusNode(TreeListNode oldNode, TreeListNode node, ref bool canFocus) {
			BeforeFocusNodeEventHandler handler = (BeforeFocusNodeEventHandler)Events[beforeFocusNode];
			if(handler == null) return;
			BeforeFocusNodeEventArgs e = new BeforeFocusNodeEventArgs(oldNode, node, canFocus);
			handler(this, e);
			canFocus = e.CanFocus;
		}
		/// <summary>
		/// Fresh args are allocated only when a handler is attached.
		/// </summary>
		protected internal virtual void RaiseNodeChanged(TreeListNode node, NodeChangeTypeEnum changeType) {
			NodeChangedEventHandler handler = (NodeChangedEventHandler)Events[nodeChanged];
			if(handler != null) handler(this, new NodeChangedEventArgs(node, changeType));
		}
		/// <summary>
		/// Held back while the root nodes are cleared; the clear raises it once at its end.
		/// </summary>
		protected internal virtual void RaiseFocusedNodeChanged(TreeListNode oldNode, TreeListNode node) {
			FocusedNodeChangedEventHandler handler = (FocusedNodeChangedEventHandler)Events[focusedNodeChanged];
			// With the lock set, no args are built and no handler runs; this method does not store
			// the notification.
			if(handler != null && !IsFocusedNodeChangedLocked) handler(this, new FocusedNodeChangedEventArgs(oldNode, node));
		}
		/// <summary>
		/// The indexes are looked up in VisibleColumns only when a handler exists, and the new
		/// column comes first in both the parameters and the args. Example: new 2 and old 0 give
		/// args holding VisibleColumns[2] and VisibleColumns[0].
		/// </summary>
		protected internal virtual void RaiseFocusedColumnChanged(int newFocusedIndex, int oldFocusedIndex) {
			FocusedColumnChangedEventHandler handler = (FocusedColumnChangedEventHandler)Events[focusedColumnChanged];
			if(handler != null) handler(this, new FocusedColumnChangedEventArgs(VisibleColumns[newFocusedIndex], VisibleColumns[oldFocusedIndex]));
		}
		/// <summary>
		/// The caller's cancel flag seeds CancelEventArgs and is replaced by its Cancel after
		/// handlers ran; with no handler it stays as passed.
		/// </summary>
		protected internal virtual void RaiseShowingEditor(ref bool cancel) {
			CancelEventHandler handler = (CancelEventHandler)Events[showingEditor];
			if(handler == null) return;
			CancelEventArgs e = new CancelEventArgs(cancel);
			handler(this, e);
			cancel = e.Cancel;
		}
		/// <summary>
		/// The caller's args object reaches handlers itself, so changes they make to it are visible
		/// to the caller afterwards.
		/// </summary>
		protected internal virtual void RaiseCellValueChanging(CellValueChangedEventArgs e) {
			CellValueChangedEventHandler handler = (CellValueChangedEventHandler)Events[cellValueChanging];
			if(handler != null) handler(this, e);
		}
		protected internal virtual void RaiseCellValueChanged(CellValueChangedEventArgs e) {
			CellValueChangedEventHandler handler = (CellValueChangedEventHandler)Events[cellValueChanged];
			if(handler != null) handler(this, e);
		}
		/// <summary>
		/// From here on, most raise methods pass the caller's args to handlers as they are and
		/// return nothing; results travel back through that args object.
		/// </summary>
		protected internal virtual void RaiseGetStateImage(GetStateImageEventArgs e) {
			GetStateImageEventHandler handler = (GetStateImageEventHandler)Events[getStateImage];
			if(handler != null) handler(this, e);
		}
		protected internal virtual void RaiseGetSelectImage(GetSelectImageEventArgs e) {
			GetSelectImageEventHandler handler = (GetSelectImageEventHandler)Events[getSelectImage];
			if(handler != null) handler(this, e);
		}
		protected internal virtual void RaiseGetNodeDisplayValue(GetNodeDisplayValueEventArgs e) {
			GetNodeDisplayValueEventHandler handler = (GetNodeDisplayValueEventHandler)Events[getNodeDisplayValue];
			if(handler != null) handler(this, e);
		}
		/// <summary>
		/// Handlers may adjust the height in the caller's args, and the caller reads it from them
		/// afterwards.
		/// </summary>
		protected internal virtual void RaiseCalcNodeHeight(CalcNodeHeightEventArgs e) {
			CalcNodeHeightEventHandler handler = (CalcNodeHeightEventHandler)Events[calcNodeHeight];
			if(handler != null) handler(this, e);
		}
		protected internal virtual void RaiseCalcNodeDragImageIndex(CalcNodeDragImageIndexEventArgs e) {
			CalcNodeDragImageIndexEventHandler handler = (CalcNodeDragImageIndexEventHandler)Events[calcNodeDragImageIndex];
			if(handler != null) handler(this, e);
		}
		/// <summary>
		/// With no handler attached the args are untouched, so the caller keeps whatever comparison
		/// it put there.
		/// </summary>
		protected internal virtual void RaiseCompareNodeValues(CompareNodeValuesEventArgs e) {
			CompareNodeValuesEventHandler handler = (CompareNodeValuesEventHandler)Events[compareNodeValues];
			if(handler != null) handler(this, e);
		}
		/// <summary>
		/// The caller's args go to handlers unchanged, and any validation outcome is read back from
		/// them.
		/// </summary>
		protected internal virtual void RaiseValidatingEditor(BaseContainerValidateEditorEventArgs e) {
			BaseContainerValidateEditorEventHandler handler = (BaseContainerValidateEditorEventHandler)Events[validatingEditor];
			if(handler != null) handler(this, e);
		}
		protected internal virtual void RaiseValidateNode(ValidateNodeEventArgs e) {
			ValidateNodeEventHandler handler = (ValidateNodeEventHandler)Events[validateNode];
			if(handler != null) handler(this, e);
		}
		protected internal virtual void RaiseInvalidValueException(InvalidValueExceptionEventArgs e) {
			InvalidValueExceptionEventHandler handler = (InvalidValueExceptionEventHandler)Events[invalidValueException];
			if(handler != null) handler(this, e);
		}
		protected internal virtual void RaiseInvalidNodeException(InvalidNodeExceptionEventArgs e) {
			InvalidNodeExceptionEventHandler handler = (InvalidNodeExceptionEventHandler)Events[invalidNodeException];
			if(handler != null) handler(this, e);
		}
		/// <summary>
		/// The custom draw raisers all follow one pattern: look up the delegate by key, then invoke
		/// it with the caller's args if present.
		/// </summary>
		protected internal virtual void RaiseCustomDrawNodeIndicator(CustomDrawNodeIndicatorEventArgs e) {
			CustomDrawNodeIndicatorEventHandler handler = (CustomDrawNodeIndicatorEventHandler)Events[customDrawNodeIndicator];
			if(handler != null) handler(this, e);
		}
		protected internal virtual void RaiseCustomDrawNodeImages(CustomDrawNodeImagesEventArgs e) {
			CustomDrawNodeImagesEventHandler handler = (CustomDrawNodeImagesEventHandler)Events[customDrawNodeImages];
			if(handler != null) handler(this, e);
		}
		protected internal virtual void RaiseCustomDrawColumnHeader(CustomDrawColumnHeaderEventArgs e) {
			CustomDrawColumnHeaderEventHandler handler = (CustomDrawColumnHeaderEventHandler)Events[customDrawColumnHeader];
			if(handler != null) handler(this, e);
		}
		protected internal virtual void RaiseCustomDrawNodePreview(CustomDrawNodePreviewEventArgs e) {
			CustomDrawNodePreviewEventHandler handler = (CustomDrawNodePreviewEventHandler)Events[customDrawNodePreview];
			if(handler != null) handler(this, e);
		}
		protected internal virtual void RaiseCustomDrawNodeButton(CustomDrawNodeButtonEventArgs e) {
			CustomDrawNodeButtonEventHandler handler = (CustomDrawNodeButtonEventHandler)Events[customDrawNodeButton];
			if(handler != null) handler(this, e);
		}
		protected internal virtual void RaiseCustomDrawNodeCell(CustomDrawNodeCellEventArgs e) {
			CustomDrawNodeCellEventHandler handler = (CustomDrawNodeCellEventHandler)Events[customDrawNodeCell];
			if(handler != null) handler(this, e);
		}
		/// <summary>
		/// Accepts the general CustomDrawEventArgs while casting the stored delegate to
		/// CustomDrawFooterEventHandler.
		/// </summary>
		protected internal virtual void RaiseCustomDrawFooter(CustomDrawEventArgs e) {
			CustomDrawFooterEventHandler handler = (CustomDrawFooterEventHandler)Events[customDrawFooter];
			if(handler != null) handler(this, e);
		}
		protected internal virtual void RaiseCustomDrawRowFooter(CustomDrawRowFooterEventArgs e) {
			CustomDrawRowFooterEventHandler handler = (CustomDrawRowFooterEventHandler)Events[customDrawRowFooter];
			if(handler != null) handler(this, e);
		}
		protected internal virtual void RaiseCustomDrawFooterCell(CustomDrawFooterCellEventArgs e) {
			CustomDrawFooterCellEventHandler handler = (CustomDrawFooterCellEventHandler)Events[customDrawFooterCell];
			if(handler != null) handler(this, e);
		}
		protected internal virtual void RaiseCustomDrawRowFooterCell(CustomDrawRowFooterCellEventArgs e) {
			CustomDrawRowFooterCellEventHandler handler = (CustomDrawRowFooterCellEventHandler)Events[customDrawRowFooterCell];
			if(handler != null) handler(this, e);
		}
		protected internal virtual void RaiseCustomDrawEmptyArea(CustomDrawEmptyAreaEventArgs e) {
			CustomDrawEmptyAreaEventHandler handler = (CustomDrawEmptyAreaEventHandler)Events[customDrawEmptyArea];
			if(handler != null) handler(this, e);
		}
		protected internal virtual void RaiseCustomDrawNodeIndent(CustomDrawNodeIndentEventArgs e) {
			CustomDrawNodeIndentEventHandler handler = (CustomDrawNodeIndentEventHandler)Events[customDrawNodeIndent];
			if(handler != null) handler(this, e);
		}
		/// <summary>
		/// The menu args come from the caller, and nothing is returned here.
		/// </summary>
		protected internal virtual void RaiseTreeListMenuItemClick(TreeListMenuItemClickEventArgs e) {
			TreeListMenuItemClickEventHandler handler = (TreeListMenuItemClickEventHandler)Events[treelistMenuItemClick];
			if(handler != null) handler(this, e);
		}
		protected internal virtual void RaiseShowTreeListMenu(TreeListMenuEventArgs e) {
			TreeListMenuEventHandler handler = (TreeListMenuEventHandler)Events[showTreeListMenu];
			if(handler != null) handler(this, e);
		}
		protected internal virtual void RaiseStateImageClick(NodeClickEventArgs e) {
			NodeClickEventHandler handler = (NodeClickEventHandler)Events[stateImageClick];
			if(handler != null) handler(this, e);
		}
		protected internal virtual void RaiseSelectImageClick(NodeClickEventArgs e) {
			NodeClickEventHandler handler = (NodeClickEventHandler)Events[selectImageClick];
			if(handler != null) handler(this, e);
		}
		/// <summary>
		/// The caller reads any custom node a handler supplied back from the args.
		/// </summary>
		protected internal virtual void RaiseCreateCustomNode(CreateCustomNodeEventArgs e) {
			CreateCustomNodeEventHandler handler = (CreateCustomNodeEventHandler)Events[createCustomNode];
			if(handler != null) handler(this, e);
		}
		/// <summary>
		/// LayoutUpgrade and BeforeLoadLayout both invoke handlers only when one exists, with the
		/// caller's args.
		/// </summary>
		protected internal virtual void RaiseLayoutUpgrade(LayoutUpgradeEventArgs e) {
			LayoutUpgradeEventHandler handler = (LayoutUpgradeEventHandler)Events[layoutUpgrade];
			if(handler != null) handler(this, e);
		}
		protected internal virtual void RaiseBeforeLoadLayout(LayoutAllowEventArgs e) {
			LayoutAllowEventHandler handler = (LayoutAllowEventHandler)Events[beforeLoadLayout];
			if(handler != null) handler(this, e);
		}
		/// <summary>
		/// The four After raisers share the NodeEventHandler type but each uses its own key, and
		/// args are allocated only when a handler exists.
		/// </summary>
		protected internal virtual void RaiseAfterExpand(TreeListNode node) {
			NodeEventHandler handler = (NodeEventHandler)Events[afterExpand];
			if(handler != null) handler(this, new NodeEventArgs(node));
		}
		protected internal virtual void RaiseAfterCollapse(TreeListNode node) {
			NodeEventHandler handler = (NodeEventHandler)Events[afterCollapse];
			if(handler != null) handler(this, new NodeEventArgs(node));
		}
		protected internal virtual void RaiseAfterDragNode(TreeListNode node) {
			NodeEventHandler handler = (NodeEventHandler)Events[afterDragNode];
			if(handler != null) handler(this, new NodeEventArgs(node));
		}
		protected internal virtual void RaiseAfterFocusNode(TreeListNode node) {
			NodeEventHandler handler = (NodeEventHandler)Events[afterFocusNode];
			if(handler != null) handler(this, new NodeEventArgs(node));
		}
		/// <summary>
		/// The parameterless raisers all go through RaiseEventHandler, each with its own key.
		/// </summary>
		protected internal virtual void RaiseSelectionChanged() {
			RaiseEventHandler(selectionChanged);
		}
		protected internal virtual void RaiseStateChanged() {
			RaiseEventHandler(stateChanged);
		}
		protected internal virtual void RaiseDragCancelNode() {
			RaiseEventHandler(dragCancelNode);
		}
		protected internal virtual void RaiseShowCustomizationForm() {
			RaiseEventHandler(showCustomizationForm);
		}
		protected internal virtual void RaiseHideCustomizationForm() {
			RaiseEventHandler(hideCustomizationForm);
		}
		protected internal virtual void RaiseColumnButtonClick() {
			RaiseEventHandler(columnButtonClick);
		}
		protected internal virtual void RaiseShownEditor() {
			RaiseEventHandler(shownEditor);
		}
		protected internal virtual void RaiseHiddenEditor() {
			RaiseEventHandler(hiddenEditor);
		}
		protected internal virtual void RaiseLeftCoordChanged() {
			RaiseEventHandler(leftCoordChanged);
		}
		protected internal virtual void RaiseTopVisibleNodeIndexChanged() {
			RaiseEventHandler(topVisibleNodeIndexChanged);
		}
		/// <summary>
		/// Handlers get EventArgs.Empty and must query the tree list itself for the new state.
		/// </summary>
		protected internal virtual void RaiseDefaultPaintHelperChanged() {
			RaiseEventHandler(defaultPaintHelperChanged);
		}
		protected internal virtual void RaiseNodesReloaded() {
			RaiseEventHandler(nodesReloaded);
		}
		/// <summary>
		/// StartSorting and EndSorting are raised separately; this file does not pair them.
		/// </summary>
		protected internal virtual void RaiseStartSorting() {
			RaiseEventHandler(startSorting);
		}
		protected internal virtual void RaiseEndSorting() {
			RaiseEventHandler(endSorting);
		}
		/// <summary>
		/// Like the other parameterless raisers, this does nothing when no handler is attached.
		/// </summary>
		protected internal virtual void RaiseLayoutUpdated() {
			RaiseEventHandler(layoutUpdated);
		}
		#endregion
	}
}
