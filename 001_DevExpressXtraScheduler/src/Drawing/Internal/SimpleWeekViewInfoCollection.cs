using System.Collections;

namespace DevExpress.XtraScheduler.Drawing.Internal {
	#region SimpleWeekViewInfoCollection
	public class SimpleWeekViewInfoCollection : CollectionBase {
		public int IndexOf(HorizontalWeekViewInfo week) {
			return List.IndexOf(week);
		}
	}
	#endregion
}
