/*
 * TimeRuler holds display settings, a caption and a time zone, and uses DefaultValue attributes
 * tied to its constants so a designer serializes only the values that differ. It computes how far
 * its zone is from the current zone, and it picks an hour or a minutes view info based on the day
 * view's time scale. TimeRulerCollection stores rulers in a NotificationCollection, and its Add
 * skips a ruler that is already present.
 */
namespace DevExpress.XtraScheduler {
	using System;
	using System.ComponentModel;
	using System.Collections;
	using DevExpress.Utils.Design;
	using DevExpress.XtraScheduler.Native;
	using DevExpress.XtraScheduler.Drawing;

	#region TimeRuler
	[TypeConverter(typeof(UniversalTypeConverterEx))]
	public class TimeRuler {
		#region Fields
		const bool defaultShowCurrentTime = true;
		const bool defaultShowMinutes = false;
		const bool defaultAdjustForDaylightSavingTime = true;
		const bool defaultAlwaysShowTimeDesignator = false;
		const string defaultCaption = "";
		bool showMinutes = defaultShowMinutes;
		bool alwaysShowTimeDesignator = defaultAlwaysShowTimeDesignator;
		#endregion
		[Description("Gets or sets the time zone displayed by the time ruler."), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SchedulerTimeZone TimeZone { 
			get { return timeZone; }
			set {
				// Assigning null stores a clone of the current time zone, so TimeZone is never
				// null.
				if (value == null)
					value = (SchedulerTimeZone)SchedulerTimeZoneHelper.CurrentTimeZone.Clone();
				timeZone = value; 
			}
		}
		/// <summary>
		/// Each DefaultValue uses the same constant that initializes its field, so a new ruler's
		/// settings count as defaults and are not serialized.
		/// </summary>
		[DefaultValue(defaultShowCurrentTime),
		Description("Gets or sets whether the time slider which indicates the current time is displayed.")]
		public bool ShowCurrentTime { get { return showCurrentTime; } set { showCurrentTime = value; } }
		[Description("Gets or sets whether minutes are displayed by the time ruler."), DefaultValue(defaultShowMinutes)]
		public bool ShowMinutes { get { return showMinutes; } set { showMinutes = value; } }
		[Description("Gets or sets whether the time ruler maintains daylight-saving time."), DefaultValue(defaultAdjustForDaylightSavingTime)]
		public bool AdjustForDaylightSavingTime { get { return adjustForDaylightSavingTime; } set { adjustForDaylightSavingTime = value; } }
		[Description("Gets or sets whether the AM/PM designator is shown for each hour."), DefaultValue(defaultAlwaysShowTimeDesignator)]
		public bool AlwaysShowTimeDesignator { get { return alwaysShowTimeDesignator; } set { alwaysShowTimeDesignator = value; } }
		[Description("Gets or sets the time ruler's caption."), DefaultValue(defaultCaption)]
		public string Caption { get { return caption; } set { caption = value; } }
		#region Fields
		bool showCurrentTime = defaultShowCurrentTime;
		bool adjustForDaylightSavingTime = defaultAdjustForDaylightSavingTime;
		string caption = defaultCaption;
		/// <summary>
		/// Each ruler starts with its own clone of the current zone, so changing one ruler's zone
		/// does not touch another ruler's.
		/// </summary>
		SchedulerTimeZone timeZone = (SchedulerTimeZone)SchedulerTimeZoneHelper.CurrentTimeZone.Clone();
		#endregion
		#region TimeZone
		/// <summary>
		/// A designer finds these members by name: the zone is serialized only when it differs from
		/// the current zone, and Reset restores a fresh clone.
		/// </summary>
		bool ShouldSerializeTimeZone() {
			return !SchedulerTimeZoneHelper.CurrentTimeZone.Equals(timeZone);
		}
		void ResetTimeZone() {
			timeZone = (SchedulerTimeZone)SchedulerTimeZoneHelper.CurrentTimeZone.Clone();
		}
		#endregion
		/// <summary>
		/// How far the ruler's zone is ahead of the local clock now; the ruler's own daylight saving
		/// time counts only when it adjusts for it, the local clock's always.
		/// </summary>
		protected internal TimeSpan GetTimeZoneOffset() {
			DateTime now = DateTime.UtcNow;
			// Both offsets are taken at the same instant. Example: the ruler's zone is UTC+2
			// without adjustment and the local zone is UTC-5 in daylight saving time (-4), which
			// gives 2 - (-4) = 6 hours.
			return timeZone.GetUtcOffset(now, adjustForDaylightSavingTime) - SchedulerTimeZoneHelper.CurrentTimeZone.GetUtcOffset(now, true);
		}
		protected internal TimeRulerViewInfo CreateViewInfo(DayViewInfo viewInfo, TimeRulerPainter painter, bool fullTimeSeparatorLinesWidth, bool rightmost) {
			// Only a time scale of exactly one hour gets the hour view info. Every other scale,
			// shorter or longer, gets the minutes one.
			if(viewInfo.TimeScale == DateTimeHelper.HourSpan)
				return new TimeRulerHourViewInfo(this, viewInfo, painter, fullTimeSeparatorLinesWidth, rightmost);
			else
				return new TimeRulerMinutesViewInfo(this, viewInfo, painter, fullTimeSeparatorLinesWidth, rightmost);
		}
	}
	#endregion

	#region TimeRulerCollection
	[ListBindable(BindableSupport.No), TypeConverter(typeof(DevExpress.Utils.Design.UniversalCollectionTypeConverter))]
	public class TimeRulerCollection : NotificationCollection {
		#region Indexer
		[Description("Provides indexed access to the individual items in the collection.")]
		public TimeRuler this[int index] { get { return (TimeRuler)List[index]; } }
		#endregion
		public int Add(TimeRuler ruler) {
			// Adding a ruler that is already present returns its existing index and does not add a
			// second copy.
			if(!List.Contains(ruler))
				return List.Add(ruler);
			return List.IndexOf(ruler);
		}
		public void AddRange(ICollection c) {
			// Both AddRange overloads write to InnerList directly, so they skip the duplicate
			// check that Add performs.
			InnerList.AddRange(c);
		}
		public void AddRange(TimeRuler[] c) {
			InnerList.AddRange(c);
		}
		public void Remove(TimeRuler ruler) {
			// Removing a ruler that is not in the collection does nothing.
			if(List.Contains(ruler)) List.Remove(ruler);
		}
	}
	#endregion
}
