/*
 * Menu flags that combine; EnableColumnMenu | EnableFooterMenu gives 3.
 */
using System;
namespace DevExpress.XtraTreeList {
	[Flags]
	public enum MenuOptionsFlags {
		None = 0,
		EnableColumnMenu = 1,
		EnableFooterMenu = 2
	}
}
