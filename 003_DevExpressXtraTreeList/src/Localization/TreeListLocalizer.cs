namespace DevExpress.XtraTreeList.Localization {
	public enum TreeListStringId { InvalidNodeExceptionText, ColumnCustomizationText }

	/// <summary>
	/// The texts the tree list shows. Active may be set to a localizer that returns other texts.
	/// </summary>
	public class TreeListLocalizer {
		static TreeListLocalizer active = new TreeListLocalizer();
		public static TreeListLocalizer Active {
			get { return active; }
			set { active = value == null ? new TreeListLocalizer() : value; }
		}
		public virtual string GetLocalizedString(TreeListStringId id) {
			switch(id) {
				case TreeListStringId.InvalidNodeExceptionText: return " Do you want to correct the value?";
				case TreeListStringId.ColumnCustomizationText: return "Customization";
			}
			return string.Empty;
		}
	}
}
