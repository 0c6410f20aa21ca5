using DevExpress.Utils;
using DevExpress.Utils.Serializing;

namespace DevExpress.XtraTreeList {
	public partial class TreeList {
		#region IXtraSerializable
		void IXtraSerializable.OnStartSerializing() { }
		void IXtraSerializable.OnEndSerializing() { }
		/// <summary>
		/// A layout of another version is offered to BeforeLoadLayout first. While it is restored
		/// the layout is locked, and it is worked out once at the end.
		/// </summary>
		void IXtraSerializable.OnStartDeserializing(LayoutAllowEventArgs e) {
			if(e.PreviousVersion != LayoutVersion) RaiseBeforeLoadLayout(e);
			if(!e.Allow) return;
			lockDeserializing++;
			BeginUpdate();
		}
		void IXtraSerializable.OnEndDeserializing(string restoredVersion) {
			lockDeserializing--;
			EndUpdate();
			if(restoredVersion != LayoutVersion) RaiseLayoutUpgrade(new LayoutUpgradeEventArgs(restoredVersion));
		}
		#endregion
	}
}
