/*
 * Keeps the week rows of a week or month layout in the order added; WeekViewInfo refills it on
 * each layout pass, and MonthViewInfo copies one resource's weeks into a new one.
 */
using System.Collections;

namespace DevExpress.XtraScheduler.Drawing.Internal {
	#region SimpleWeekViewInfoCollection
	public class SimpleWeekViewInfoCollection : CollectionBase {
		public HorizontalWeekViewInfo this[int index] { get { return (HorizontalWeekViewInfo)List[index]; } }
		public int Add(HorizontalWeekViewInfo week) {
			return List.Add(week);
		}
		/// <summary>
		/// Returns -1 when the week is not in the collection.
		/// </summary>
		public int IndexOf(HorizontalWeekViewInfo week) {
			return List.IndexOf(week);
		}
	}
	#endregion
}
