/*
 * Bit flags for tree list behavior options; each member is a distinct power of two, so options
 * combine with bitwise OR.
 */
using System;
namespace DevExpress.XtraTreeList {
	/// <summary>
	/// None is zero and means no option is set; for example Editable | MultiSelect | MoveOnEdit
	/// gives 7.
	/// </summary>
	[Flags]
	public enum BehaviorOptionsFlags {
		None = 0,
		Editable = 1,
		MultiSelect = 2,
		MoveOnEdit = 4,
		PopulateServiceColumns = 8,
		DragNodes = 0x10,
		ExpandNodeOnDrag = 0x20,
		ShowToolTips = 0x40,
		ResizeNodes = 0x80,
		AutoSelectAllInEditor = 0x100,
		MouseUpEditorActivation = 0x200,
		AutoNodeHeight = 0x400,
		CanCloneNodesOnDrop = 0x800,
		AutoChangeParent = 0x1000,
		UseTabKey = 0x2000,
		EnterMovesNextColumn = 0x4000,
		AutoMoveRowFocus = 0x8000,
		CloseEditorOnLostFocus = 0x10000,
		KeepSelectedOnClick = 0x20000,
		SmartMouseHover = 0x40000
	}
}
