/*
 * Exercises SchedulerStorage both unbound and with a DataTable source: adding, deleting and
 * clearing appointments, expanding patterns with their exceptions over a time window, finding
 * conflicts, filtering, and syncing appointments and resources with table rows in both directions.
 * BoundStorage maps appointment properties onto columns whose names differ from the property
 * names, adds a Room custom field, and then assigns the table. Edits made through the storage
 * reach the rows at once, and rows added, changed or deleted in the table are picked up while
 * AutoReload is on. DailyPattern gives a series at 8:00 each day from 4 March.
 */
using System;
using System.Data;
using System.Drawing;
using DevExpress.XtraScheduler;
using Xunit;

namespace XtraScheduler.Tests {
	public class StorageTests {
		/// <summary>
		/// Builds a March 2024 time; 4 March 2024 is a Monday.
		/// </summary>
		static DateTime Day(int day, int hour) {
			return new DateTime(2024, 3, day, hour, 0, 0);
		}
		/// <summary>
		/// Renders each appointment as "[subject dd HH]" so one string checks both content and
		/// order.
		/// </summary>
		static string Subjects(AppointmentBaseCollection appointments) {
			string result = string.Empty;
			for(int i = 0; i < appointments.Count; i++)
				result += string.Format("[{0} {1:dd HH}]", appointments[i].Subject, appointments[i].Start);
			return result;
		}
		static Appointment DailyPattern() {
			// A new pattern keeps the default recurrence, which repeats daily with no end.
			return new Appointment(AppointmentType.Pattern, Day(4, 8), TimeSpan.FromHours(1), "daily");
		}
		static DataTable AppointmentTable() {
			DataTable table = new DataTable();
			table.Columns.Add("Kind", typeof(int));
			table.Columns.Add("From", typeof(DateTime));
			table.Columns.Add("To", typeof(DateTime));
			table.Columns.Add("Text", typeof(string));
			table.Columns.Add("Rule", typeof(string));
			table.Columns.Add("Room", typeof(string));
			// Kind 0 marks a normal appointment; the Rule column stays null.
			table.Rows.Add(0, Day(4, 9), Day(4, 10), "first", null, "A");
			return table;
		}
		static SchedulerStorage BoundStorage(DataTable table) {
			SchedulerStorage storage = new SchedulerStorage();
			AppointmentMappingInfo mappings = storage.Appointments.Mappings;
			mappings.Type = "Kind";
			mappings.Start = "From";
			mappings.End = "To";
			mappings.Subject = "Text";
			mappings.RecurrenceInfo = "Rule";
			storage.Appointments.CustomFieldMappings.Add(new CustomFieldMapping("Room", "Room"));
			// Assigning DataSource loads the rows using the mappings set above.
			storage.Appointments.DataSource = table;
			return storage;
		}

		[Fact]
		public void UnboundStorageHoldsItsAppointments() {
			SchedulerStorage storage = new SchedulerStorage();
			Appointment first = new Appointment(Day(4, 9), TimeSpan.FromHours(1), "first");
			Appointment second = new Appointment(Day(5, 9), TimeSpan.FromHours(1), "second");
			// An appointment counts as new until it is added to the storage.
			Assert.True(storage.Appointments.IsNewAppointment(first));
			storage.Appointments.AddRange(new Appointment[] { first, second });
			Assert.False(storage.Appointments.IsNewAppointment(first));
			Assert.True(storage.Appointments.Contains(second));
			// Deleting an appointment also removes it from the storage.
			first.Delete();
			Assert.Equal(1, storage.Appointments.Count);
			storage.Appointments.Remove(second);
			Assert.Equal(0, storage.Appointments.Count);
			// An appointment removed earlier can be added again before the storage is cleared.
			storage.Appointments.Add(first);
			storage.Appointments.Clear();
			Assert.Equal(0, storage.Appointments.Count);
		}

		[Fact]
		public void GetAppointmentsExpandsPatternsWithTheirExceptions() {
			SchedulerStorage storage = new SchedulerStorage();
			Appointment pattern = DailyPattern();
			storage.Appointments.Add(pattern);
			storage.Appointments.Add(new Appointment(Day(5, 12), TimeSpan.FromHours(1), "lunch"));
			// Index 1 (5 March) becomes a deleted exception without first getting an occurrence
			// object.
			Appointment deleted = storage.Appointments.CreateException(pattern, AppointmentType.DeletedOccurrence, 1);
			Appointment moved = storage.Appointments.GetOccurrence(pattern, 2);
			// Moving the occurrence makes it a changed exception, and later lookups of index 2
			// return that same object.
			moved.Start = Day(6, 15);
			Assert.Equal(AppointmentType.ChangedOccurrence, moved.Type);
			Assert.Same(moved, storage.Appointments.GetOccurrence(pattern, 2));
			Assert.Equal("[daily 05 08][daily 06 15]", Subjects(storage.Appointments.GetExceptions(pattern)));
			Assert.Equal(AppointmentType.DeletedOccurrence, deleted.Type);
			// Over 4 March up to 8 March, the deleted 5 March is gone, 8:00 on 8 March lies past
			// the window end, and the moved occurrence comes after the plain occurrences and
			// before the lunch.
			Assert.Equal("[daily 04 08][daily 07 08][daily 06 15][lunch 05 12]", Subjects(storage.Appointments.Items.GetAppointments(Day(4, 0), Day(8, 0))));
			storage.Appointments.RestoreOccurrence(deleted);
			// Restoring both exceptions removes them, and the series returns to its regular 8:00
			// times.
			storage.Appointments.RestoreOccurrence(moved);
			Assert.Empty(storage.Appointments.GetExceptions(pattern));
			Assert.Equal("[daily 04 08][daily 05 08][daily 06 08][lunch 05 12]", Subjects(storage.Appointments.Items.GetAppointments(Day(4, 0), Day(6, 12))));
		}

		[Fact]
		public void ConflictsAreOverlapsOnTheSameResource() {
			SchedulerStorage storage = new SchedulerStorage();
			Appointment meeting = new Appointment(Day(4, 9), TimeSpan.FromHours(2), "meeting");
			Appointment sameRoom = new Appointment(Day(4, 10), TimeSpan.FromHours(2), "same room");
			Appointment otherRoom = new Appointment(Day(4, 10), TimeSpan.FromHours(2), "other room");
			Appointment touching = new Appointment(Day(4, 11), TimeSpan.FromHours(1), "touching");
			meeting.ResourceId = 1;
			sameRoom.ResourceId = 1;
			otherRoom.ResourceId = 2;
			touching.ResourceId = 1;
			Appointment pattern = DailyPattern();
			storage.Appointments.AddRange(new Appointment[] { meeting, sameRoom, otherRoom, touching, pattern });
			TimeInterval interval = new TimeInterval(meeting.Start, meeting.End);
			// Only sameRoom conflicts: otherRoom uses another resource, and touching starts
			// exactly when the meeting ends.
			Assert.Equal("[same room 04 10]", Subjects(storage.Appointments.GetConflicts(meeting, interval)));
			Appointment occurrence = storage.Appointments.GetOccurrence(pattern, 0);
			// The occurrence's own 8–9 slot is not reported, and the meeting at 9 only touches the
			// end of the interval.
			Assert.Empty(storage.Appointments.GetConflicts(occurrence, new TimeInterval(Day(4, 7), Day(4, 9))));
			// Another occurrence of the same series does count as a conflict.
			Assert.Equal("[daily 05 08]", Subjects(storage.Appointments.GetConflicts(occurrence, new TimeInterval(Day(5, 8), Day(5, 9)))));
		}

		[Fact]
		public void FilterAppointmentHidesAppointments() {
			SchedulerStorage storage = new SchedulerStorage();
			storage.Appointments.Add(DailyPattern());
			storage.Appointments.Add(new Appointment(Day(4, 12), TimeSpan.FromHours(1), "private"));
			storage.FilterAppointment += delegate(object sender, PersistentObjectCancelEventArgs e) {
				// Setting Cancel hides an appointment from GetFilteredAppointments.
				e.Cancel = ((Appointment)e.Object).Subject == "private";
			};
			Assert.Equal("[daily 04 08]", Subjects(storage.Appointments.GetFilteredAppointments(Day(4, 0), Day(5, 0))));
		}

		[Fact]
		public void BoundStorageLoadsAndWritesBackRows() {
			DataTable table = AppointmentTable();
			SchedulerStorage storage = BoundStorage(table);
			Appointment first = storage.Appointments[0];
			Assert.Equal("[first 04 09]", Subjects(storage.Appointments.Items.GetAppointments(Day(4, 0), Day(5, 0))));
			Assert.Equal("A", first.CustomFields["Room"]);
			// GetRow returns the DataRowView from the table's default view that backs the
			// appointment.
			Assert.Same(table.DefaultView[0], first.GetRow(storage));

			first.Subject = "edited";
			first.SetValue(storage, "Room", "B");
			// Both the subject edit and the custom field set through SetValue reach the row.
			Assert.Equal(new object[] { "edited", "B" }, new object[] { table.Rows[0]["Text"], first.GetValue(storage, "Room") });

			storage.Appointments.Add(new Appointment(Day(5, 9), TimeSpan.FromHours(1), "added"));
			// The added appointment's end becomes the To column (10:00), and its Normal type is
			// stored as 0.
			Assert.Equal(new object[] { 2, Day(5, 10), 0 }, new object[] { table.Rows.Count, table.Rows[1]["To"], table.Rows[1]["Kind"] });
			storage.Appointments[1].Delete();
			Assert.Equal(1, table.Rows.Count);

			table.Rows.Add(0, Day(6, 9), Day(6, 10), "from table", null, null);
			table.Rows[0]["Text"] = "changed in table";
			// A row added to the table and a value changed in it both show up in the next query.
			Assert.Equal("[changed in table 04 09][from table 06 09]", Subjects(storage.Appointments.Items.GetAppointments(Day(4, 0), Day(7, 0))));
			table.Rows[1].Delete();
			// Deleting a row removes its appointment.
			Assert.Equal(1, storage.Appointments.Count);

			storage.Appointments.AutoReload = false;
			table.Rows.Add(0, Day(7, 9), Day(7, 10), "unseen", null, null);
			// With AutoReload off, rows added later are not loaded.
			Assert.Equal(1, storage.Appointments.Count);
		}

		[Fact]
		public void CustomFieldSetOnItsOwnIsWrittenToTheRow() {
			DataTable table = AppointmentTable();
			SchedulerStorage storage = BoundStorage(table);
			storage.Appointments[0].CustomFields["Room"] = "B";
			// Setting a custom field on its own, with no other edit, still writes through to its
			// column.
			Assert.Equal("B", table.Rows[0]["Room"]);
		}

		[Fact]
		public void ACustomFieldSetToTheValueItHasIsNoChange() {
			DataTable table = AppointmentTable();
			// Accepting changes first makes the row Unchanged, so any write would show up in
			// RowState.
			table.AcceptChanges();
			SchedulerStorage storage = BoundStorage(table);
			int changes = 0;
			storage.AppointmentChanged += delegate { changes++; };
			storage.Appointments[0].CustomFields["Room"] = "A";
			Assert.Equal(0, changes);
			// Assigning a custom field the value it already holds raises no AppointmentChanged and
			// leaves the row untouched.
			Assert.Equal(DataRowState.Unchanged, table.Rows[0].RowState);
		}

		[Fact]
		public void RecurringAppointmentIsReadBackFromItsTable() {
			DataTable table = AppointmentTable();
			SchedulerStorage storage = BoundStorage(table);
			Appointment pattern = DailyPattern();
			storage.Appointments.Add(pattern);
			storage.Appointments.CreateException(pattern, AppointmentType.DeletedOccurrence, 1);
			storage.Appointments.GetOccurrence(pattern, 2).Subject = "changed";
			// The first appointment, the pattern and both exceptions each take a row, four in all.
			Assert.Equal(4, table.Rows.Count);

			SchedulerStorage reader = BoundStorage(table);
			// A second storage on the same table lists only the normal appointment and the
			// pattern; the exception rows are not counted as appointments.
			Assert.Equal(2, reader.Appointments.Count);
			// 5 March is missing because it was deleted, and 6 March keeps 8:00 with the changed
			// subject.
			Assert.Equal("[first 04 09][daily 04 08][daily 07 08][changed 06 08]",
				Subjects(reader.Appointments.Items.GetAppointments(Day(4, 0), Day(8, 0))));
			Appointment readPattern = reader.Appointments[1];
			reader.Appointments.RestoreOccurrence(reader.Appointments.GetOccurrence(readPattern, 1));
			readPattern.Delete();
			// Restoring the deleted occurrence and then deleting the pattern removes every row of
			// the series.
			Assert.Equal(1, table.Rows.Count);
		}

		[Fact]
		public void MappingsDecideWhatIsStoredAndHow() {
			SchedulerStorage storage = new SchedulerStorage();
			Assert.True(storage.Appointments.SupportsRecurrence);
			DataTable table = AppointmentTable();
			storage.Appointments.Mappings.Start = "From";
			storage.Appointments.Mappings.End = "To";
			storage.Appointments.Mappings.Type = "Kind";
			storage.Appointments.Mappings.ReminderInfo = "Reminder";
			storage.Appointments.DataSource = table;
			// Without a RecurrenceInfo mapping the bound storage reports no recurrence support,
			// and SupportsReminders is false with ReminderInfo mapped to "Reminder", a column the
			// table does not have.
			Assert.False(storage.Appointments.SupportsRecurrence);
			Assert.False(storage.Appointments.SupportsReminders);
			storage.Appointments.Mappings.RecurrenceInfo = "Rule";
			Assert.True(storage.Appointments.SupportsRecurrence);

			storage.Appointments.DateSaving = DateSavingType.UniversalTime;
			Appointment added = new Appointment(Day(5, 9), TimeSpan.FromHours(1));
			storage.Appointments.Add(added);
			// With UniversalTime saving, the row holds the start converted to UTC.
			Assert.Equal(added.Start.ToUniversalTime(), table.Rows[1]["From"]);
			table.Rows[0]["To"] = DBNull.Value;
			Assert.Equal(1, storage.Appointments.Count);
			// A row whose end becomes null no longer yields an appointment, so only the added one
			// remains, and its Start still reads as local 9:00.
			Assert.Equal(Day(5, 9), storage.Appointments[0].Start);
		}

		[Fact]
		public void ResourcesLoadFromTheirTable() {
			DataTable table = new DataTable();
			table.Columns.Add("Key", typeof(int));
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("Argb", typeof(int));
			table.Rows.Add(1, "Room 1", Color.Red.ToArgb());
			table.Rows.Add(DBNull.Value, "no key", 0);
			table.Rows.Add(2, "Room 2", DBNull.Value);
			SchedulerStorage storage = new SchedulerStorage();
			string events = string.Empty;
			storage.ResourceCollectionLoaded += delegate { events += "L"; };
			storage.ResourceCollectionAutoReloading += delegate { events += "A"; };
			storage.ResourceInserted += delegate { events += "I"; };
			storage.ResourceChanged += delegate { events += "C"; };
			storage.ResourceDeleted += delegate { events += "D"; };
			storage.Resources.Mappings.Caption = "Name";
			storage.Resources.Mappings.Color = "Colour";
			storage.Resources.DataSource = table;
			// Without an Id mapping, no resource is loaded.
			Assert.Equal(0, storage.Resources.Count);
			storage.Resources.Mappings.Id = "Key";
			// The row with a null key is skipped, so two resources load.
			Assert.Equal(2, storage.Resources.Count);
			// A Color mapping to a missing column gives Color.Empty; remapping to Argb reloads
			// with the stored colour.
			Assert.Equal(new object[] { 1, "Room 1", Color.Empty }, new object[] { storage.Resources[0].Id, storage.Resources[0].Caption, storage.Resources[0].Color });
			storage.Resources.Mappings.Color = "Argb";
			Assert.Equal(Color.Red.ToArgb(), storage.Resources[0].Color.ToArgb());

			events = string.Empty;
			// Resources[1] is the "Room 2" row, the table's third, because the keyless row was
			// skipped.
			storage.Resources[1].Caption = "Room Two";
			Resource added = new Resource();
			added.Id = 3;
			storage.Resources.Add(added);
			added.Delete();
			table.Rows.Add(4, "Room 4", 0);
			Assert.Equal("CIDAL", events);
			// The caption edit reached the table's third row, and after the reload three resources
			// remain.
			Assert.Equal(new object[] { "Room Two", 3 }, new object[] { table.Rows[2]["Name"], storage.Resources.Count });
		}
	}
}
