/*
 * Exercises single appointments and recurring series: editing inside an update batch, copying,
 * turning occurrences into changed or deleted exceptions, and writing to XML and back. The static
 * helpers build one five-occurrence weekly series and expand it over January and February 2024,
 * and the recurrence tests reuse them. Each expansion returns fresh occurrence objects, but
 * exceptions already attached to the pattern come back as the same objects. State changes are
 * observed through the StateChanged event and collected in the order they arrive.
 */
using System;
using System.Collections;
using System.Xml;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using Xunit;

namespace XtraScheduler.Tests {
	public class AppointmentTests {
		/// <summary>
		/// The series starts on Monday 29 January 2024 at 10:00, so Monday and Thursday with a
		/// count of five give 29 January and 1, 5, 8 and 12 February.
		/// </summary>
		internal static Appointment WeeklyPattern() {
			Appointment pattern = new Appointment(AppointmentType.Pattern, new DateTime(2024, 1, 29, 10, 0, 0), TimeSpan.FromHours(1), "Sync");
			pattern.RecurrenceInfo.Type = RecurrenceType.Weekly;
			pattern.RecurrenceInfo.WeekDays = WeekDays.Monday | WeekDays.Thursday;
			pattern.RecurrenceInfo.Range = RecurrenceRange.OccurrenceCount;
			pattern.RecurrenceInfo.OccurrenceCount = 5;
			return pattern;
		}
		/// <summary>
		/// The window from 1 January to 1 March covers all five occurrences, so Count shows exactly
		/// how many the pattern yields.
		/// </summary>
		internal static AppointmentBaseCollection Occurrences(Appointment pattern) {
			return OccurrenceCalculator.CreateInstance(pattern.RecurrenceInfo).CalcOccurrences(new TimeInterval(new DateTime(2024, 1, 1), new DateTime(2024, 3, 1)), pattern);
		}
		static ArrayList StatesOf(Appointment apt) {
			ArrayList states = new ArrayList();
			// The event fills the list after it is returned, so callers read it later to see every
			// state raised since subscribing.
			apt.StateChanged += delegate(object sender, PersistentObjectStateChangedEventArgs e) { states.Add(e.State); };
			return states;
		}

		[Fact]
		public void AppointmentIsCreatedEditedAndCopied() {
			Appointment apt = new Appointment(new DateTime(2024, 3, 4, 9, 0, 0), new DateTime(2024, 3, 4, 11, 0, 0), "Review");
			Assert.True(apt.SameDay);
			Assert.False(apt.LongerThanADay);
			ArrayList states = StatesOf(apt);
			// Seven edits inside BeginUpdate/EndUpdate are reported as a single Changed state.
			apt.BeginUpdate();
			apt.Start = new DateTime(2024, 3, 4, 22, 0, 0);
			// 22:00 on 4 March plus 26 hours ends at midnight on 6 March, so the appointment now
			// spans days.
			apt.Duration = TimeSpan.FromHours(26);
			apt.Location = "Room 1";
			apt.Description = "Plan";
			apt.LabelId = 3;
			apt.StatusId = 2;
			apt.ResourceId = 7;
			apt.EndUpdate();
			Assert.Equal(new object[] { PersistentObjectState.Changed }, states.ToArray());
			Assert.Equal(new DateTime(2024, 3, 6), apt.End);
			Assert.False(apt.SameDay);
			Assert.True(apt.LongerThanADay);
			Appointment copy = apt.Copy();
			Assert.Equal(new object[] { "Review", "Room 1", "Plan", 3, 2, 7, apt.Start, apt.End },
				new object[] { copy.Subject, copy.Location, copy.Description, copy.LabelId, copy.StatusId, copy.ResourceId, copy.Start, copy.End });
			// Setting AllDay moves the start back to midnight on 4 March and keeps the end on 6
			// March.
			apt.AllDay = true;
			Assert.Equal(new DateTime(2024, 3, 4), apt.Start);
			Assert.Equal(new DateTime(2024, 3, 6), apt.End);
			Assert.True(new Appointment(AppointmentType.Pattern, apt.Start, TimeSpan.FromHours(1)).IsRecurring);
			// Setting ResourceId on a plain occurrence throws ArgumentException.
			Assert.Throws<ArgumentException>(() => Occurrences(WeeklyPattern())[0].ResourceId = 1);
		}

		[Fact]
		public void ChangingOrDeletingAnOccurrenceMakesAnException() {
			Appointment pattern = WeeklyPattern();
			AppointmentBaseCollection occurrences = Occurrences(pattern);
			occurrences[1].Subject = "Moved";
			occurrences[2].Delete();
			Assert.Equal(AppointmentType.ChangedOccurrence, occurrences[1].Type);
			Assert.Equal(AppointmentType.DeletedOccurrence, occurrences[2].Type);
			Assert.True(pattern.HasExceptions);
			// One changed occurrence and one deleted occurrence make two exceptions.
			Assert.Equal(2, pattern.GetExceptions().Count);
			AppointmentBaseCollection shown = Occurrences(pattern);
			// Re-expanding drops the deleted occurrence and returns the changed exception object
			// in place of a fresh occurrence.
			Assert.Equal(4, shown.Count);
			Assert.True(shown.Contains(occurrences[1]));
			pattern.DeleteExceptions();
			Assert.False(pattern.HasExceptions);
			Assert.Equal(5, Occurrences(pattern).Count);
		}

		[Fact]
		public void ExceptionBookkeeping() {
			Appointment pattern = WeeklyPattern();
			ArrayList states = StatesOf(pattern);
			// Two separate expansions give two distinct objects for index 0.
			Appointment first = Occurrences(pattern)[0], second = Occurrences(pattern)[0];
			// Assigning an End equal to the current one does not turn the occurrence into an
			// exception.
			first.End = first.End;
			Assert.Equal(AppointmentType.Occurrence, first.Type);
			first.Location = "A";
			second.Location = "B";
			// The state sequence Created, ChildDeleted, Created and the check below show that the
			// second edit to index 0 replaced the exception made by the first.
			Assert.Equal(new object[] { PersistentObjectState.Created, PersistentObjectState.ChildDeleted, PersistentObjectState.Created }, states.ToArray());
			Assert.Same(second, pattern.GetExceptions()[0]);
			// Two Delete calls on the changed exception leave the pattern with no exceptions and
			// all five occurrences back.
			second.Delete();
			second.Delete();
			Assert.False(pattern.HasExceptions);
			Assert.Equal(5, Occurrences(pattern).Count);
			Appointment copy = Occurrences(pattern)[1].Copy();
			// A copied occurrence becomes a standalone Normal appointment with no pattern.
			Assert.Equal(AppointmentType.Normal, copy.Type);
			Assert.Null(copy.RecurrencePattern);
			states.Clear();
			pattern.Delete();
			Assert.Equal(new object[] { PersistentObjectState.Deleted }, states.ToArray());
		}

		[Fact]
		public void AppointmentIsWrittenToXmlAndReadBack() {
			Appointment pattern = WeeklyPattern();
			pattern.Location = "Hall";
			pattern.LabelId = 2;
			pattern.ResourceId = 5;
			pattern.HasReminder = true;
			pattern.Reminder.TimeBeforeStart = TimeSpan.FromMinutes(30);
			pattern.CustomFields["Room"] = "A1";
			pattern.Reminder.Snooze(TimeSpan.FromMinutes(5));
			Appointment read = new Appointment();
			// FromXml overwrites the preset null Room value with the serialized one.
			read.CustomFields["Room"] = null;
			read.FromXml(pattern.ToXml());
			// Comparing the XML of both objects checks the whole round trip, including the snoozed
			// reminder.
			Assert.Equal(pattern.ToXml(), read.ToXml());
			Assert.Equal(5, read.ResourceId);
			Assert.Equal("A1", read.CustomFields["Room"]);
			Assert.Equal(pattern.RecurrenceInfo.Id, read.RecurrenceInfo.Id);
			Assert.Equal(TimeSpan.FromMinutes(30), read.Reminder.TimeBeforeStart);

			// Index 3 is the occurrence on 8 February.
			Appointment changed = Occurrences(pattern)[3];
			changed.Subject = "Moved";
			Appointment readException = new Appointment();
			readException.FromXml(changed.ToXml());
			Assert.Equal(AppointmentType.ChangedOccurrence, readException.Type);
			Assert.Equal(3, readException.RecurrenceIndex);
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(changed.ToXml());
			PatternReferenceXmlInfo reference = new PatternReferenceXmlInfo(readException);
			// The exception's XML holds a RecurrenceInfo element whose Guid is its pattern's
			// recurrence Id.
			reference.FromXml(doc.DocumentElement["RecurrenceInfo"].OuterXml);
			Assert.Equal(pattern.RecurrenceInfo.Id, reference.Guid);
		}
	}
}
