using System;
using System.Collections;
using System.Xml;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.XtraScheduler {
	#region Enums
	public enum RecurrenceType { Daily, Weekly, Monthly, Yearly, Minutely, Hourly }
	public enum RecurrenceRange { NoEndDate, OccurrenceCount, EndByDate }
	[Flags]
	public enum WeekDays {
		Sunday = 1, Monday = 2, Tuesday = 4, Wednesday = 8, Thursday = 16, Friday = 32, Saturday = 64,
		EveryDay = 127
	}
	#endregion
	#region RecurrenceInfo
	/// <summary>
	/// The rule of a recurring series. Type and Periodicity give the step: every Periodicity
	/// minutes, hours, days, weeks (on WeekDays), months or years (on DayNumber of the month; a
	/// yearly series keeps the month of Start). A daily series with fewer than all WeekDays repeats
	/// on those days of every week. Range ends the series: never, after OccurrenceCount
	/// occurrences, or with the last occurrence that starts on End's date.
	/// </summary>
	public class RecurrenceInfo : IXmlPersistable {
		Guid id = Guid.NewGuid();
		RecurrenceType type;
		RecurrenceRange range;
		int periodicity = 1;
		DateTime start;
		DateTime end;
		TimeSpan duration;
		int occurrenceCount = 1;
		WeekDays weekDays = WeekDays.EveryDay;
		int dayNumber = 1;
		EventHandler onChanged;
		public Guid Id { get { return id; } }
		public RecurrenceType Type { get { return type; } set { if(type != value) { type = value; RaiseChanged(); } } }
		public RecurrenceRange Range { get { return range; } set { if(range != value) { range = value; RaiseChanged(); } } }
		public int Periodicity { get { return periodicity; } set { if(periodicity != value) { periodicity = value; RaiseChanged(); } } }
		public DateTime Start { get { return start; } set { if(start != value) { start = value; RaiseChanged(); } } }
		public DateTime End { get { return end; } set { if(end != value) { end = value; RaiseChanged(); } } }
		public TimeSpan Duration { get { return duration; } set { if(duration != value) { duration = value; RaiseChanged(); } } }
		public int OccurrenceCount { get { return occurrenceCount; } set { if(occurrenceCount != value) { occurrenceCount = value; RaiseChanged(); } } }
		public WeekDays WeekDays { get { return weekDays; } set { if(weekDays != value) { weekDays = value; RaiseChanged(); } } }
		public int DayNumber { get { return dayNumber; } set { if(dayNumber != value) { dayNumber = value; RaiseChanged(); } } }
		public event EventHandler Changed {
			add { onChanged += value; }
			remove { onChanged -= value; }
		}
		void RaiseChanged() {
			if(onChanged != null)
				onChanged(this, EventArgs.Empty);
		}
		/// <summary>
		/// Copies the rule; the copy keeps its own Id.
		/// </summary>
		public void CopyFrom(RecurrenceInfo source) {
			type = source.type;
			range = source.range;
			periodicity = source.periodicity;
			start = source.start;
			end = source.end;
			duration = source.duration;
			occurrenceCount = source.occurrenceCount;
			weekDays = source.weekDays;
			dayNumber = source.dayNumber;
			RaiseChanged();
		}
		#region IXmlPersistable Members
		public string ToXml() {
			ArrayList list = new ArrayList();
			list.Add(new XmlNodeInfo(XmlNodeInfoType.Attribute, "Id", id));
			list.Add(new XmlNodeInfo(XmlNodeInfoType.Attribute, "Type", (int)type));
			list.Add(new XmlNodeInfo(XmlNodeInfoType.Attribute, "Range", (int)range));
			list.Add(new XmlNodeInfo(XmlNodeInfoType.Attribute, "Periodicity", periodicity));
			list.Add(new XmlNodeInfo(XmlNodeInfoType.Attribute, "Start", SchedulerUtils.DateTimeToInvariantString(start)));
			list.Add(new XmlNodeInfo(XmlNodeInfoType.Attribute, "End", SchedulerUtils.DateTimeToInvariantString(end)));
			list.Add(new XmlNodeInfo(XmlNodeInfoType.Attribute, "Duration", duration));
			list.Add(new XmlNodeInfo(XmlNodeInfoType.Attribute, "OccurrenceCount", occurrenceCount));
			list.Add(new XmlNodeInfo(XmlNodeInfoType.Attribute, "WeekDays", (int)weekDays));
			list.Add(new XmlNodeInfo(XmlNodeInfoType.Attribute, "DayNumber", dayNumber));
			return new XmlFragmentBuilder().Build(AppointmentSR.RecurrenceInfo, (XmlNodeInfo[])list.ToArray(typeof(XmlNodeInfo)));
		}
		public void FromXml(string value) {
			if(SchedulerUtils.StringNotAssigned(value))
				return;
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(value);
			XmlDeserializeHelper helper = new XmlDeserializeHelper(doc.DocumentElement.Attributes);
			id = new Guid(helper.DeserializeString("Id", id.ToString()));
			type = (RecurrenceType)helper.DeserializeInt("Type", (int)type);
			range = (RecurrenceRange)helper.DeserializeInt("Range", (int)range);
			periodicity = helper.DeserializeInt("Periodicity", periodicity);
			start = helper.DeserializeDateTime("Start", start);
			end = helper.DeserializeDateTime("End", end);
			duration = helper.DeserializeTimeSpan("Duration", duration);
			occurrenceCount = helper.DeserializeInt("OccurrenceCount", occurrenceCount);
			weekDays = (WeekDays)helper.DeserializeInt("WeekDays", (int)weekDays);
			dayNumber = helper.DeserializeInt("DayNumber", dayNumber);
			RaiseChanged();
		}
		#endregion
	}
	#endregion
}
