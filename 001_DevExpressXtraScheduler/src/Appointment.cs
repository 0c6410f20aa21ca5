/*
 * Models a scheduler appointment that is a standalone item, a recurring pattern, or an occurrence
 * of a pattern (plain, changed or deleted). Property setters store a new value and then call
 * OnContentChanged, which marks the change, turns a plain Occurrence into a ChangedOccurrence,
 * refreshes the reminder and notifies the base class. BeginUpdate and EndUpdate batch these calls
 * so that a type change and a content change are reported once, at the end. A pattern owns its
 * RecurrenceInfo, its registered exceptions and a table of UI state keyed by recurrence index, and
 * occurrences read recurrence, resource, reminder and UI state through their pattern. Instances
 * round-trip through XML and through string forms of the recurrence and reminder data.
 */
namespace DevExpress.XtraScheduler {
	using System;
	using System.IO;
	using System.Xml;
	using System.Text;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing.Design;
	using DevExpress.XtraScheduler.Native;
	using DevExpress.Utils;
	using DevExpress.Utils.Drawing;
    using DevExpress.Utils.Serializing.Helpers;
    #region Appointment
    /// <summary>
    /// The type drives most behavior. Normal and Pattern instances own their data.
    /// Occurrence-family instances hold a pattern reference and a recurrence index, and read
    /// RecurrenceInfo and ResourceId from the pattern; plain Occurrences also read their Reminder
    /// and UI state from it.
    /// </summary>
    public class Appointment : PersistentObject, IDisposable {
		const AppointmentType DefaultType = AppointmentType.Normal;
		/// <summary>
		/// Status written to XML only when it differs from this value, and used when the Status
		/// attribute is absent on load.
		/// </summary>
		internal const int DefaultStatus = 0;
		TimeInterval interval;
		string subject = string.Empty;
		string location = string.Empty;
		string description = string.Empty;
		AppointmentType type;
		RecurrenceInfo recInfo;
		Appointment pattern;
		/// <summary>
		/// SetResourceId maps null back to this empty id, and XML output omits ResourceId while it
		/// holds this value.
		/// </summary>
		object resourceId = Resource.Empty.Id;
		int labelId;
		int statusId;
		/// <summary>
		/// Position of an occurrence within its pattern's series. It is the key for FindException
		/// and for the pattern's occurrencesStateInfo table, and SetRecurrenceIndex rejects
		/// negative values.
		/// </summary>
		int recurrenceIndex; 
		/// <summary>
		/// UpdateUIStateInfo sets this to null for the Occurrence type, and UIStateInfo then falls
		/// back to the pattern's table.
		/// </summary>
		AppointmentUIStateInfo uiStateInfo = new AppointmentUIStateInfo();
		AppointmentBaseCollection exceptions;
		Reminder reminder;
		AppearanceObject appearance;
		/// <summary>
		/// Created lazily on a pattern; it maps a recurrence index to an AppointmentUIStateInfo, so
		/// flags such as Hidden persist for every occurrence object built with that index.
		/// DeleteExceptions clears it, and deleting a DeletedOccurrence removes that occurrence's
		/// entry.
		/// </summary>
		Hashtable occurrencesStateInfo; 
		ChangeEventHandler onTypeChanged;
		/// <summary>
		/// Nesting counter. While it is above zero, UpdateType and UpdateReminder do nothing, so
		/// moving a freshly built occurrence does not turn it into a ChangedOccurrence.
		/// </summary>
		int typeUpdateLockCount;
		/// <summary>
		/// Set by OnContentChanged and reset only at the outermost BeginUpdate. EndUpdate() passes
		/// it on, so a batch in which nothing changed raises no notifications.
		/// </summary>
		bool contentChanged;
		/// <summary>
		/// Holds the type change deferred while an update is open. Only the latest change is kept,
		/// so two changes in one batch report only the second.
		/// </summary>
		ChangeEventArgs typeChangedEventArgs;
		static AppointmentComparer defaultComparer = new AppointmentComparer();
		/// <summary>
		/// Activator.CreateInstance in Copy and CreateOccurrence requires this parameterless
		/// constructor. It skips UpdateRecurrenceInfo and UpdateUIStateInfo, and the field
		/// initializer supplies the UI state.
		/// </summary>
		public Appointment() {
			this.interval = new TimeInterval();
		}
		public Appointment(AppointmentType type) {
			this.type = type;
			this.interval = new TimeInterval();
			// For a Pattern this builds a default daily RecurrenceInfo from the default interval,
			// because Start and Duration are not yet set.
			UpdateRecurrenceInfo();
			UpdateUIStateInfo();
		}
		public Appointment(AppointmentType type, DateTime start, DateTime end, string subject) {
			// The interval is set before UpdateRecurrenceInfo runs, so a Pattern from 9:00 to
			// 10:00 gets a daily recurrence with no end date that starts at 9:00 and lasts one
			// hour.
			this.interval = new TimeInterval(start, end);
			this.type = type;
			this.subject = subject;
			UpdateRecurrenceInfo();
			UpdateUIStateInfo();
		}
		public Appointment(AppointmentType type, DateTime start, TimeSpan duration, string subject) {
			this.interval = new TimeInterval(start, duration);
			this.type = type;
			this.subject = subject;
			UpdateRecurrenceInfo();
			UpdateUIStateInfo();
		}
		public Appointment(AppointmentType type, DateTime start, TimeSpan duration) : this(type, start, duration, string.Empty) { }
		public Appointment(AppointmentType type, DateTime start, DateTime end) : this(type, start, end, string.Empty) { }
		public Appointment(DateTime start, DateTime end, string subject) : this(AppointmentType.Normal, start, end, subject) { }
		public Appointment(DateTime start, TimeSpan duration, string subject) : this(AppointmentType.Normal, start, duration, subject) { }
		public Appointment(DateTime start, DateTime end) : this(start, end, string.Empty) { }
		public Appointment(DateTime start, TimeSpan duration) : this(start, duration, string.Empty) { }
		#region Properties
		[Description("Gets or sets the start date and time of the appointment.")]
		public DateTime Start { 
			get { return interval.Start; } 
			set {
				// The equality check keeps an unchanged assignment from reaching OnContentChanged.
				// That call would otherwise turn a plain Occurrence into a ChangedOccurrence.
				if(interval.Start == value)
					return;
				interval.Start = value;
				OnContentChanged();
			}
		}
		[Description("Gets or sets the end date and time of the appointment.")]
		public DateTime End { 
			get { return interval.End; } 
			set {
				if(interval.End == value)
					return;
				interval.End = value;
				OnContentChanged();
			} 
		}
		[Description("Gets or sets the duration of the appointment.")]
		public TimeSpan Duration { 
			get { return interval.Duration; } 
			set { 
				if(interval.Duration == value)
					return;
				interval.Duration = value;
				OnContentChanged();
			} 
		}
		[
     Description("Gets or sets a value indicating if the current appointment is an All-day appointment."),
     DefaultValue(false)
		]
		public bool AllDay { 
			get { return interval.AllDay; } 
			set { 
				if(interval.AllDay == value)
					return;
				interval.AllDay = value; 
				OnContentChanged();
			} 
		}
		internal TimeInterval Interval { get { return interval; } }
		[Description("Gets a value that indicates whether the appointment's start and end times are on the same day. ")]
		public bool SameDay { get { return interval.SameDay; } }
		[Description("Gets a value that indicates whether the appointment's duration is equal to or greater than 24 hours.")]
		public bool LongerThanADay { get { return interval.LongerThanADay; } }
		/// <summary>
		/// Example: a 25-hour appointment that is not all-day gives true, while an all-day
		/// appointment of any length gives false.
		/// </summary>
		internal bool SeveralDays { get { return Duration >= DateTimeHelper.DaySpan && !AllDay; } }
		[
  System.ComponentModel.Description("Gets the type of the appointment."),
  System.ComponentModel.DefaultValue(AppointmentType.Normal)
		]
		public AppointmentType Type { get { return type; } }
		[DefaultValue(""), Description("Gets or sets the appointment's subject text.")]
		public string Subject {
			get { return subject; }
			set {
				if(subject == value)
					return;
				// A null value is stored as an empty string, so the string.Empty checks in XML
				// output and the DefaultValue("") attribute still hold.
				subject = (value != null) ? value : string.Empty;
				OnContentChanged();
			}
		}
		[DefaultValue(""), Description("Gets or sets the text that specifies where the appointment is going to be.")]
		public string Location {
			get { return location; }
			set {
				if(location == value)
					return;
				location = (value != null) ? value : string.Empty;
				OnContentChanged();
            }
		}
		[DefaultValue(""), Description("Gets or sets the text for the appointment's description.")]
		public string Description {
			get { return description; }
			set {
				if(description == value)
					return;
				description = (value != null) ? value : string.Empty;
				OnContentChanged();
			}
		}
		[Description("Gets or sets an object that contains information about the reoccurrences of the appointment.")]
		public RecurrenceInfo RecurrenceInfo {
			// A pattern returns its own object. Occurrences and exceptions return their pattern's
			// object, and a Normal appointment returns null because UpdateRecurrenceInfo clears
			// both fields for it.
			get {
				if(recInfo != null)
					return recInfo;
				else if(pattern != null)
					return pattern.RecurrenceInfo;
				return null;
			}
		}
		[Description("Gets or sets the unique identifier of the resource associated with the current appointment.")]
		public object ResourceId {
			get {
				if(pattern == null)
					return resourceId;
				return pattern.ResourceId;
			}
			set {
				// Only base appointments may set this. Occurrences read the resource through the
				// pattern in the getter.
				if(!IsBase)
					SchedulerUtils.RaiseArgumentException("ResourceId", value);
				SetResourceId(value);
			}
		}
		[DefaultValue(null), Description("Gets the pattern appointment object which is the parent of the current appointment.")]
		public Appointment RecurrencePattern { get { return pattern; } }
		[Description("Gets a value that indicates which of the current appointment's reoccurrences the reoccurrence is.")]
		public int RecurrenceIndex { get { return recurrenceIndex; } }
		[
		DefaultValue(0),
		Description("Gets or sets the index of the label object associated with the appointment.")
		]
		public int LabelId { 
			get { return labelId; } 
			set {
				if(labelId == value)
					return;
				labelId = value;
				OnContentChanged();
			}
		}
		[DefaultValue(0), Description("Gets or sets the index of the availability status object associated with the appointment.")]
		public int StatusId {
			get { return statusId; }
			set {
				if(statusId == value)
					return;
				statusId = value;
				OnContentChanged();
			}
		}
		[DefaultValue(false), Description("Gets or sets a value that indicates whether a reminder is associated with the appointment.")]
		public bool HasReminder {
			get { return Reminder != null; }
			set {
				// UpdateType runs before the reminder is replaced. A plain Occurrence therefore
				// becomes a ChangedOccurrence first, its own reminder field receives the new
				// Reminder, and the Reminder getter, which defers to the pattern only for the
				// Occurrence type, returns that new Reminder.
				if(HasReminder == value)
					return;
				UpdateType();
				if(value)
					SetReminder(new Reminder(this));
				else
					SetReminder(null);
				OnContentChanged();
			}
		}
		[Description("Gets the reminder which is associated with the appointment.")]
		public Reminder Reminder { get { return Type == AppointmentType.Occurrence ? pattern.Reminder : reminder; } }
		[Description("Gets or sets a value indicating if the appointment is recurring.")]
		public bool IsRecurring { get { return type != AppointmentType.Normal; } }
		[Description("Gets or sets a value indicating if the appointment is an exception (of the ChangedOccurrence or DeletedOccurrence type).")]
		public bool IsException { get { return SchedulerUtils.IsExceptionType(type); } }
		[Description("Gets or sets a value indicating if the appointment is an occurrence (of the Occurrence, ChangedOccurrence or DeletedOccurrence type).")]
		public bool IsOccurrence { get { return SchedulerUtils.IsOccurrenceType(type); } }
		[Description("Gets or sets a value indicating if the appointment is base (of the Normal or Pattern type).")]
		public bool IsBase { get { return SchedulerUtils.IsBaseType(type); } }
		[Description("Gets whether changed or deleted occurrences have been created for the current pattern appointment.")]
		public bool HasExceptions { get { return type == AppointmentType.Pattern && exceptions != null && exceptions.Count > 0; } }
		[Description("Gets the appearance settings used to paint the appointment.")]
		public AppearanceObject Appearance {
			get {
				// Created on first read. AppearanceAssigned reports whether this has happened
				// without creating the object, and CopyFrom uses it to skip cloning.
				if(appearance == null)
					appearance = new AppearanceObject();
				return appearance;
			}
		}
		protected internal bool AppearanceAssigned { get { return appearance != null; } }
		internal AppointmentUIStateInfo UIStateInfo {
			// A plain Occurrence has no state of its own. It uses the pattern's entry for its
			// index, which is created on first access and requires RecurrencePattern to be set.
			get { return uiStateInfo != null ? uiStateInfo : RecurrencePattern.GetUIStateInfo(RecurrenceIndex); }
		}
		internal bool Hidden {
			get { return UIStateInfo.Hidden; }
			set { UIStateInfo.Hidden = value; }
		}
		internal bool ExcludeFromLayout {
			get { return UIStateInfo.ExcludeFromLayout; }
			set { UIStateInfo.ExcludeFromLayout = value; }
		}
		internal bool TopMost {
			get { return UIStateInfo.TopMost; }
			set { UIStateInfo.TopMost = value; }
		}
		internal bool CanDrop {
			get { return UIStateInfo.CanDrop; }
			set { UIStateInfo.CanDrop = value; }
		}
		[Description("Gets the comparer to use for the .")]
		public static IComparer DefaultComparer { get { return defaultComparer; } }
		#endregion
        #region Events
        [Description("Occurs when the type of the appointment is changed.")]
        public event ChangeEventHandler TypeChanged {
            add { onTypeChanged += value; }
            remove { onTypeChanged -= value; }
        }
        protected void OnTypeChanged(ChangeEventArgs e) {
            // While an update is open, the event is held in typeChangedEventArgs and raised later
            // by OnEndUpdate.
            if (IsUpdateLocked) {
                typeChangedEventArgs = e;
                return;
            }
            if (onTypeChanged != null)
                onTypeChanged(this, e);
        }
        #endregion
		protected internal bool IsTypeUpdateLocked { get { return typeUpdateLockCount > 0; } }
		/// <summary>
		/// Each call must be paired with UnlockTypeUpdate, and CreateOccurrence does this in a
		/// finally block.
		/// </summary>
		protected internal void LockTypeUpdate() { 
            typeUpdateLockCount++;
        }
		public virtual void Dispose() {
            if (appearance != null) {
                appearance.Dispose();
                appearance = null;
            }
        }
		/// <summary>
		/// The count never drops below zero, so an extra unlock has no effect.
		/// </summary>
		protected internal void UnlockTypeUpdate() { if(IsTypeUpdateLocked) typeUpdateLockCount--; }
		public override void BeginUpdate() {
			// The change flags are reset only when no batch is open, so nested batches add to the
			// same flags.
			if(!IsUpdateLocked) {
				contentChanged = false;
				typeChangedEventArgs = null;
			}
			base.BeginUpdate();
		}
		public override void EndUpdate() { EndUpdate(contentChanged); }
		/// <summary>
		/// With false, both notifications are skipped, and FromXml, CopyFrom and CreateOccurrence
		/// close their batches this way. With true, the deferred type change is raised before the
		/// content change.
		/// </summary>
		protected internal override void OnEndUpdate(bool fireOnContentChanged) {
			if(!fireOnContentChanged)
				return;
			if(typeChangedEventArgs != null)
				OnTypeChanged(typeChangedEventArgs);
			OnContentChanged();
		}
		protected override string GetXmlElementName() { return "Appointment"; }
		/// <summary>
		/// Default values are left out: Type for Normal, AllDay when false, Label when not
		/// positive, and empty strings. For example, a Normal appointment from 9:00 to 10:00 with
		/// subject "X" writes only Start, End and Subject.
		/// </summary>
		protected override XmlNodeInfo[] CreateXmlNodeInfoList() {
			ArrayList list = new ArrayList();
			if(Type != AppointmentType.Normal)
				list.Add(new XmlNodeInfo(XmlNodeInfoType.Attribute, "Type", (int)Type));
			list.Add(new XmlNodeInfo(XmlNodeInfoType.Attribute, "Start", SchedulerUtils.DateTimeToInvariantString(Start)));
			list.Add(new XmlNodeInfo(XmlNodeInfoType.Attribute, "End", SchedulerUtils.DateTimeToInvariantString(End)));
			if(AllDay)
				list.Add(new XmlNodeInfo(XmlNodeInfoType.Attribute, "AllDay", AllDay));
			if(Description != string.Empty)
				list.Add(new XmlNodeInfo(XmlNodeInfoType.Attribute, "Description", Description));
			if(LabelId > 0)
				list.Add(new XmlNodeInfo(XmlNodeInfoType.Attribute, "Label", LabelId));
			if(Location != string.Empty)
				list.Add(new XmlNodeInfo(XmlNodeInfoType.Attribute, "Location", Location));
			if(IsRecurring) {
				// A pattern writes its full recurrence. Other recurring types write a reference
				// that holds the recurrence Id and this appointment's index.
				if(Type == AppointmentType.Pattern)
					list.Add(new XmlNodeInfo(XmlNodeInfoType.Element, "RecurrenceInfo", RecurrenceInfo));
				else
					list.Add(new XmlNodeInfo(XmlNodeInfoType.Element, "RecurrenceInfo", new PatternReferenceXmlInfo(this)));
			}
			if(HasReminder)
				list.Add(new XmlNodeInfo(XmlNodeInfoType.Element, "Reminder", Reminder));
			// ResourceId is written only for base types, because occurrences take it from the
			// pattern.
			if(IsBase && ResourceId != Resource.Empty.Id)
				list.Add(new XmlNodeInfo(XmlNodeInfoType.Attribute, "ResourceId", DevExpress.Utils.Serializing.Helpers.ObjectConverter.ObjectToString(ResourceId)));
			if(StatusId != DefaultStatus)
				list.Add(new XmlNodeInfo(XmlNodeInfoType.Attribute, "Status",StatusId));
			if(Subject != string.Empty)
				list.Add(new XmlNodeInfo(XmlNodeInfoType.Attribute, "Subject", Subject));
			// Custom fields are added last, as attributes named after each field, so a field name
			// that matches a built-in attribute name collides with that attribute.
			AddXmlNodeInfoListForCustomField(list);
			return (XmlNodeInfo[])list.ToArray(typeof(XmlNodeInfo));
		}
		protected virtual void AddXmlNodeInfoListForCustomField(ArrayList list) {
			if(this.CustomFields == null || this.CustomFields.Count == 0)
				return;
			int count = this.CustomFields.Count;
			// Fields with a null value are skipped, so on load they read back as null.
			for(int i = 0; i < count; i++) {
				CustomField field = this.CustomFields.GetFieldByIndex(i);
				if(field.Value != null)
					list.Add(new XmlNodeInfo(XmlNodeInfoType.Attribute, field.Name, field.Value));
			}
		}
		/// <summary>
		/// The type is applied first. The property setters that follow run OnContentChanged, and a
		/// Pattern needs its default RecurrenceInfo to exist before the RecurrenceInfo element is
		/// read into it. The whole load runs inside BeginUpdate, and EndUpdate(false) means loading
		/// fires no content or type change notifications. If the root element has no attributes at
		/// all, nothing is loaded. The reminder is read last, so no setter recomputes its stored
		/// alert time.
		/// </summary>
		public override void FromXml(string value) {
				BeginUpdate();
				try {
				XmlDocument doc = new XmlDocument();
				// With no resolver, the parser does not load external DTDs or entities.
				doc.XmlResolver = null;
					doc.LoadXml(value);
					XmlElement appointment = doc.DocumentElement;
				if(appointment == null || appointment.Attributes.Count == 0)
						return;
				XmlDeserializeHelper helper = new XmlDeserializeHelper(appointment.Attributes);
					// An absent Type attribute loads as Normal.
					AppointmentType type = (AppointmentType)helper.DeserializeInt("Type", (int)AppointmentType.Normal);
				// SetTypeCore skips the CanChangeTypeTo check, so any stored type can be loaded
				// onto a fresh instance.
				SetTypeCore(type);
				Start = helper.DeserializeDateTime("Start", DateTime.MinValue);
				End = helper.DeserializeDateTime("End", DateTime.MinValue);
				AllDay = helper.DeserializeBool("AllDay", false);
				Description = helper.DeserializeString("Description", string.Empty);
				LabelId = helper.DeserializeInt("Label", 0);
					// The guard matches the ResourceId setter, which raises for non-base types.
					if(IsBase)
					ResourceId = helper.DeserializeObject("ResourceId", typeof(object), Resource.Empty.Id);
					if(Type == AppointmentType.Pattern) {
					XmlNode node = XmlDeserializeHelper.FindElementNode(appointment.ChildNodes, "RecurrenceInfo");
						if(node != null)
							this.RecurrenceInfo.FromXml(node.OuterXml);
					}
					else if(IsException) {
					XmlNode node = XmlDeserializeHelper.FindElementNode(appointment.ChildNodes, "RecurrenceInfo");
					PatternReferenceXmlInfo reference = new PatternReferenceXmlInfo(this);
						reference.FromXml(node.OuterXml);
					SetRecurrenceIndex(reference.RecurrenceIndex);
					}
				Location = helper.DeserializeString("Location", string.Empty);
					StatusId = helper.DeserializeInt("Status", DefaultStatus);
				Subject = helper.DeserializeString("Subject", string.Empty);
				LoadCustomFieldsFromXml(helper);
				XmlNode reminderNode = XmlDeserializeHelper.FindElementNode(appointment.ChildNodes, "Reminder");
					if(reminderNode != null) {
						// Setting this creates an empty Reminder, and the next line fills it from
						// the element.
						HasReminder = true;
					this.Reminder.FromXml(reminderNode.OuterXml);
					}
				}
				finally {
					EndUpdate(false);
				}
			}
		/// <summary>
		/// Each defined custom field is read by its name. An absent attribute yields null and
		/// overwrites any earlier value.
		/// </summary>
		protected virtual void LoadCustomFieldsFromXml(XmlDeserializeHelper helper) {
			int count = CustomFields.Count;
			for(int i = 0; i < count; i++) {
				CustomField field = CustomFields.GetFieldByIndex(i);
				field.Value = helper.DeserializeObject(field.Name, typeof(object), null); 
			}
		}
		/// <summary>
		/// Methods named ShouldSerialize followed by a property name tell the component model
		/// whether to persist that property. Start is persisted when it differs from the default,
		/// End never is, and Duration is persisted when it differs from its default.
		/// </summary>
		bool ShouldSerializeStart() { return Start != TimeInterval.DefaultStart; }
		bool ShouldSerializeEnd() {
			return false; 
		}
		bool ShouldSerializeDuration() { return Duration != TimeInterval.DefaultDuration; }
		/// <summary>
		/// The public path for type changes: the transition must pass CanChangeTypeTo, or an
		/// argument exception is raised.
		/// </summary>
		protected internal void SetType(AppointmentType newType) {
			if(type == newType)
				return;
			if(!CanChangeTypeTo(newType))
				SchedulerUtils.RaiseArgumentException("Type", newType);
			SetTypeCore(newType);
		}
		/// <summary>
		/// The recurrence info and UI state are rebuilt for the new type before the event is
		/// raised. An Occurrence that becomes an exception registers with its pattern, so editing
		/// the occurrence at index 3 replaces any exception already stored at index 3.
		/// </summary>
		protected internal void SetTypeCore(AppointmentType newType) {
			if(type == newType)
				return;
			AppointmentType oldType = type;
				type = newType;
				UpdateRecurrenceInfo();
				UpdateUIStateInfo();
			if(oldType == AppointmentType.Occurrence && SchedulerUtils.IsExceptionType(newType) && RecurrencePattern != null)
					RecurrencePattern.RegisterException(this);
			OnTypeChanged(new ChangeEventArgs(oldType, newType));
		}
		protected internal void SetRecurrenceIndex(int value) {
			if(value < 0)
				SchedulerUtils.RaiseArgumentException("RecurrenceIndex", value);
			recurrenceIndex = value;
		}
		/// <summary>
		/// Most fields are copied directly, which bypasses the setters, and the whole copy runs in
		/// a batch closed with EndUpdate(false), so it raises no notifications.
		/// </summary>
		protected internal virtual void CopyFrom(Appointment src) {
			BeginUpdate();
			try {
				AllDay = src.AllDay;
				Duration = src.Duration;
				location = src.location;
				description = src.description;
				pattern = src.pattern;
				// The recurrence is deep-copied, so editing the copy's recurrence does not change
				// the source.
				if(src.recInfo != null) {
					RecurrenceInfo newRecInfo = new RecurrenceInfo();
					newRecInfo.CopyFrom(src.RecurrenceInfo);
					SetRecurrenceInfo(newRecInfo, false);
				}
				recurrenceIndex = src.recurrenceIndex;
				resourceId = src.resourceId;
				statusId = src.statusId;
				labelId = src.labelId;
				if(src.AppearanceAssigned)
					appearance = (AppearanceObject)src.Appearance.Clone();
				// A new Reminder is created, and only TimeBeforeStart is copied from the source
				// reminder.
				HasReminder = src.HasReminder;
				if(HasReminder)
						Reminder.TimeBeforeStart = src.Reminder.TimeBeforeStart;
				Start = src.Start;
				subject = src.subject;
				src.CustomFields.CopyTo(this.CustomFields);
				// The type is assigned directly, so the recurrence info is not rebuilt and the
				// exception is not registered. The UI state is then replaced so the two objects do
				// not share flags.
				type = src.type;
				this.uiStateInfo = new AppointmentUIStateInfo();
			} finally {
				EndUpdate(false);
			}
		}
        /// <summary>
        /// Exceptions are not copied, so a copied pattern has none. An occurrence copy becomes a
        /// detached Normal appointment: SetTypeCore drops the recurrence and the pattern link, and
        /// the index is reset.
        /// </summary>
        public virtual Appointment Copy() {
			Appointment result = (Appointment)Activator.CreateInstance(GetType());
			result.CopyFrom(this);
			if(result.IsOccurrence) {
			result.SetTypeCore(AppointmentType.Normal);
				result.pattern = null;
				result.recurrenceIndex = 0;
			}
			return result;
		}
		/// <summary>
		/// Allowed transitions: Normal to Pattern, Pattern to Normal, Occurrence to any type other
		/// than Normal or Pattern, and ChangedOccurrence to DeletedOccurrence. DeletedOccurrence
		/// allows none.
		/// </summary>
		bool CanChangeTypeTo(AppointmentType newType) {
			if(type == AppointmentType.Normal && newType != AppointmentType.Pattern)
				return false;
			if(type == AppointmentType.Pattern && newType != AppointmentType.Normal)
				return false;
			if(type == AppointmentType.Occurrence) {
				if(newType == AppointmentType.Normal || newType == AppointmentType.Pattern)
					return false;
			}
			if(type == AppointmentType.ChangedOccurrence && newType != AppointmentType.DeletedOccurrence) 
				return false;
			if(type == AppointmentType.DeletedOccurrence)
				return false;
			return true;
		}
		/// <summary>
		/// Returns null when there is no reminder.
		/// </summary>
		protected internal string GetReminderInfoString() {
			if(!HasReminder)
				return null;
			return Reminder.ToXml();
		}
		/// <summary>
		/// Null or empty input is ignored. Any parse failure is swallowed and the current reminder
		/// is kept.
		/// </summary>
		protected internal void SetReminderInfoString(string s) {
			if(s == null || s == string.Empty)
				return;
			Reminder newReminder = new Reminder(this);
			try {
				newReminder.FromXml(s);
				SetReminder(newReminder);
			}
			catch { 
			}
		}
		/// <summary>
		/// A Pattern always gets a new default recurrence that replaces the current one, and every
		/// other type gets none. Only Normal drops the pattern link; occurrences keep theirs.
		/// </summary>
		void UpdateRecurrenceInfo() {
			RecurrenceInfo ri = (type == AppointmentType.Pattern) ? CreateDefaultRecurrenceInfo() : null;
			SetRecurrenceInfo(ri, false);
			if(type == AppointmentType.Normal)
				pattern = null;
		}
		void UpdateUIStateInfo() {
			if(type == AppointmentType.Occurrence) {
				uiStateInfo = null;
				return;
			}
			this.uiStateInfo = new AppointmentUIStateInfo();
		}
		/// <summary>
		/// Entries are created on first request. Asking for index 5 twice returns the same object,
		/// and a pattern never removes entries itself except through Delete and DeleteExceptions.
		/// </summary>
		AppointmentUIStateInfo GetUIStateInfo(int recurrenceIndex) {
			if(this.occurrencesStateInfo == null)
				this.occurrencesStateInfo = new Hashtable();
			AppointmentUIStateInfo stateInfo = (AppointmentUIStateInfo)occurrencesStateInfo[recurrenceIndex];
			if(stateInfo == null) {
				stateInfo = new AppointmentUIStateInfo();
				occurrencesStateInfo[recurrenceIndex] = stateInfo;
			}
			return stateInfo;
		}
		/// <summary>
		/// The handler is removed from the old object first, so that object no longer triggers
		/// OnContentChanged. If createNew is true, a null value is replaced by a default
		/// recurrence.
		/// </summary>
		void SetRecurrenceInfo(RecurrenceInfo ri, bool createNew) {
			UnsubscribeRecurrenceInfoEvents();
			if(ri == null && createNew)
				ri = CreateDefaultRecurrenceInfo();
			recInfo = ri;
			SubscribeRecurrenceInfoEvents();
		}
		/// <summary>
		/// A pattern returns its full XML and exceptions return the pattern reference; Normal and
		/// plain Occurrence return null.
		/// </summary>
		protected internal string GetRecurrenceInfoString() {
			if(Type == AppointmentType.Pattern) {
				RecurrenceInfo ri = RecurrenceInfo;
				if(ri == null)
					return null;
				return ri.ToXml();
			}
			else if(IsException)
				return GetPatternReference();
			return null;
		}
		/// <summary>
		/// For an exception, only the index is read, and a missing Index attribute gives 0.
		/// </summary>
		protected internal void SetRecurrenceInfoString(string s) {
			if(Type == AppointmentType.Pattern) {
				RecurrenceInfo ri = new RecurrenceInfo();
				ri.FromXml(s);
				SetRecurrenceInfo(ri, true);
			}
			else if(IsException)
				this.recurrenceIndex = ReadRecurrenceIndex(s);
		}
		/// <summary>
		/// Writes a single element, &lt;RecurrenceInfo Id=".." Index=".."/&gt;, using the Id of the
		/// pattern's recurrence read through the RecurrenceInfo getter, so index 4 is written as
		/// Index="4".
		/// </summary>
		string GetPatternReference() {
			RecurrenceInfo ri = RecurrenceInfo;
			StringBuilder sb = new StringBuilder();
			using(StringWriter writer = new StringWriter(sb)) {
				XmlTextWriter xmlWriter = new XmlTextWriter(writer);
				try {
					xmlWriter.Formatting = Formatting.Indented;
					xmlWriter.WriteStartDocument();
					xmlWriter.WriteStartElement("RecurrenceInfo");
					xmlWriter.WriteAttributeString("Id", ri.Id.ToString());
					xmlWriter.WriteAttributeString("Index", this.RecurrenceIndex.ToString());
					xmlWriter.WriteEndElement();
					xmlWriter.Flush();
				}
				finally {
					xmlWriter.Close();
				}
			}
			return sb.ToString();
		}
		/// <summary>
		/// Returns the attribute's string value from the root element, or null if the attribute is
		/// absent.
		/// </summary>
		object ReadPatternReferenceParameter(string from, string parameterName) {
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(from);
			XmlAttributeCollection attrs = doc.DocumentElement.Attributes;
			XmlAttribute attr = attrs[parameterName];
			return attr != null ? attr.Value : null;
		}
		int ReadRecurrenceIndex(string from) {
			object obj = ReadPatternReferenceParameter(from, "Index");
			if(obj == null)
				return 0;
			return Convert.ToInt32(obj);
		}
		/// <summary>
		/// Parses the Id attribute of a pattern reference as a Guid.
		/// </summary>
		internal Guid ReadPatternId(string from) {
			return new Guid(Convert.ToString(ReadPatternReferenceParameter(from, "Id")));
		}
		/// <summary>
		/// Daily every single day with no end date, starting at the appointment's current Start and
		/// lasting its current Duration.
		/// </summary>
		RecurrenceInfo CreateDefaultRecurrenceInfo() {
			RecurrenceInfo ri = new RecurrenceInfo();
			ri.Type = RecurrenceType.Daily;
			ri.Range = RecurrenceRange.NoEndDate;
			ri.Periodicity = 1;
			ri.Start = Start;
			ri.Duration = Duration;
			return ri;
		}
		/// <summary>
		/// This subscription sends any change to the recurrence into OnContentChanged.
		/// </summary>
		void SubscribeRecurrenceInfoEvents() {
			if(recInfo == null)
				return;
			recInfo.Changed += new EventHandler(OnRecurrenceInfoChanged);
		}
		void UnsubscribeRecurrenceInfoEvents() {
			if(recInfo == null)
				return;
			recInfo.Changed -= new EventHandler(OnRecurrenceInfoChanged);
		}
		void OnRecurrenceInfoChanged(object sender, EventArgs e) {
			OnContentChanged();
		}
		/// <summary>
		/// The first content change on a plain Occurrence turns it into a ChangedOccurrence through
		/// SetType, which also registers it with the pattern.
		/// </summary>
		void UpdateType() {
			if(IsTypeUpdateLocked)
				return;
			if(Type == AppointmentType.Occurrence)
				SetType(AppointmentType.ChangedOccurrence);
		}
		/// <summary>
		/// Order: mark the change, update the type, update the reminder, then let the base class
		/// notify.
		/// </summary>
		protected internal override void OnContentChanged() {
			contentChanged = true;
			UpdateType();
			UpdateReminder();
			base.OnContentChanged();
		}
		protected internal void SetPattern(Appointment pattern) { this.pattern = pattern; }
		/// <summary>
		/// Skipped too while type updates are locked: building an occurrence is no edit of its
		/// series, so the pattern's reminder keeps a dismissed or snoozed alert.
		/// </summary>
		void UpdateReminder() {
			if(Reminder != null && !IsTypeUpdateLocked)
				Reminder.OnAppointmentChanged();
		}
		protected internal void SetReminder(Reminder reminder) {
			this.reminder = reminder;
		}
		/// <summary>
		/// Unlike the ResourceId setter, this does not check IsBase, and it calls OnContentChanged
		/// even when the id is unchanged.
		/// </summary>
		protected internal void SetResourceId(object id) {
			resourceId = (id != null) ? id : Resource.Empty.Id;
			OnContentChanged();
		}
		/// <summary>
		/// An exception already stored at the same index is removed first and reported as
		/// ChildDeleted. A newly added exception gets a clone of the pattern's reminder and the
		/// pattern link, and Created is raised. If the same instance is registered again under its
		/// index, it is removed and then added again.
		/// </summary>
		protected internal void RegisterException(Appointment exception) {
			if(exceptions == null)
				exceptions = new AppointmentBaseCollection();
			Appointment oldException = FindException(exception.RecurrenceIndex);
			if(oldException != null) {
				exceptions.Remove(oldException);
				RaiseStateChanged(oldException, PersistentObjectState.ChildDeleted);
			}
			if(!exceptions.Contains(exception)) {
				exceptions.Add(exception);
				if(HasReminder)
					exception.SetReminder(Reminder.CloneFor(exception));
			    exception.SetPattern(this);
				RaiseStateChanged(exception, PersistentObjectState.Created);
			}
			else
				exception.SetPattern(this);		
		}
		/// <summary>
		/// Returns a new collection, empty when there are no exceptions, so changes to it do not
		/// affect the pattern's list.
		/// </summary>
		public AppointmentBaseCollection GetExceptions() {
			AppointmentBaseCollection list = new AppointmentBaseCollection();
			if(HasExceptions)
				list.AddRange(exceptions);
			return list;
		}
		public void DeleteExceptions() {
			if(this.exceptions == null)
				return;
			int i = exceptions.Count;
			// Exceptions are removed from the end and ChildDeleted is raised for each. The UI
			// state of every index is then cleared.
			while(i-- != 0) {
				Appointment exc = exceptions[i];
				exceptions.RemoveAt(i);
				RaiseStateChanged(exc, PersistentObjectState.ChildDeleted);
			}
			this.exceptions = null;
			if(this.occurrencesStateInfo != null)
				this.occurrencesStateInfo.Clear();
		}
		/// <summary>
		/// Linear search by recurrence index; returns null when the pattern has no exceptions.
		/// </summary>
		protected internal Appointment FindException(int recurrenceIndex) {
			if(!HasExceptions)
				return null;
			int count = exceptions.Count;
			for(int i = 0; i < count; i++)
				if(exceptions[i].RecurrenceIndex == recurrenceIndex)
					return exceptions[i];
			return null;
		}
		public override void Delete() {
			// Normal and Pattern report Deleted. Deleting a DeletedOccurrence removes it from the
			// pattern's exceptions and UI state and reports ChildDeleted. Other occurrences become
			// DeletedOccurrence, a plain Occurrence registering with its pattern, and report
			// Changed.
			switch(type) {
				case AppointmentType.Normal :
				case AppointmentType.Pattern :
					RaiseStateChanged(this, PersistentObjectState.Deleted);
					break;
				case AppointmentType.DeletedOccurrence :
					RecurrencePattern.exceptions.Remove(this);
					ClearOccurrenceStateInfo(RecurrencePattern, RecurrenceIndex);
					RaiseStateChanged(this, PersistentObjectState.ChildDeleted);
					break;
				case AppointmentType.Occurrence :
				case AppointmentType.ChangedOccurrence :
				default :
					SetType(AppointmentType.DeletedOccurrence);
					RaiseStateChanged(this, PersistentObjectState.Changed);
					break;
			}
		}
		void ClearOccurrenceStateInfo(Appointment pattern, int recurrenceIndex) {
			if(pattern.occurrencesStateInfo != null) 
				pattern.occurrencesStateInfo.Remove(recurrenceIndex);
		}
		/// <summary>
		/// The pattern is cloned, and CopyFrom leaves the Pattern type. SetTypeCore then drops the
		/// copied recurrence, and because the old type is Pattern, nothing is registered as an
		/// exception. Start is set while type updates are locked, so the occurrence does not become
		/// a ChangedOccurrence and the pattern's reminder is not refreshed.
		/// </summary>
		internal static Appointment CreateOccurrence(Appointment pattern, DateTime start, int recurrenceIndex, AppointmentType type) {
			if(!SchedulerUtils.IsOccurrenceType(type))
				SchedulerUtils.RaiseArgumentException("type", type);
			Appointment result = (Appointment)Activator.CreateInstance(pattern.GetType());
			result.CopyFrom(pattern);
			result.BeginUpdate();
			try {
				result.SetTypeCore(type);
				result.LockTypeUpdate();
				try {
					result.SetPattern(pattern);
					result.Start = start;
					result.SetRecurrenceIndex(recurrenceIndex);
				}
				finally {
					result.UnlockTypeUpdate();
				}
			}
			finally {
				result.EndUpdate(false);
			}
			return result;
		}
		/// <summary>
		/// The occurrence start is computed from the pattern's recurrence for the given index, then
		/// the work passes to the overload above.
		/// </summary>
		internal static Appointment CreateOccurrence(Appointment pattern, int recurrenceIndex, AppointmentType type) {
			OccurrenceCalculator calc = OccurrenceCalculator.CreateInstance(pattern.RecurrenceInfo);
			DateTime occurrenceStartTime = calc.CalcOccurrenceStartTime(recurrenceIndex);
			return CreateOccurrence(pattern, occurrenceStartTime, recurrenceIndex, type);
		}
		/// <summary>
		/// With no storage, this returns null; otherwise the storage's appointment data manager
		/// does the lookup.
		/// </summary>
		public override object GetRow(SchedulerStorage storage) {
			if(storage == null)
				return null;
			return storage.Appointments.DataManager.GetObjectRow(this);
		}
		public override object GetValue(SchedulerStorage storage, string columnName) {
			if(storage == null)
				return null;
			return storage.Appointments.DataManager.GetObjectValue(this, columnName);
		}
		/// <summary>
		/// With no storage, nothing is written.
		/// </summary>
		public override void SetValue(SchedulerStorage storage, string columnName, object val) {
			if(storage == null)
				return;
			storage.Appointments.DataManager.SetObjectValue(this, columnName, val);
		}
	}
		#endregion
}
