/*
 * Drives the scheduler list end to end: each test builds an Item, hands it to List.Add, then reads
 * it back through List.GetList or waits on a callback the scheduler raises. The static hooks on
 * List and Engine are shared across tests, so each test sets its hook and clears it in a finally
 * block. Tests whose Add succeeds remove their item at the end. The daily recording test starts
 * the platform from a freshly written channel file and passes the engine's stop report on to the
 * scheduler, whose finish command shows up in PowerControl's request list.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using BaseTypes;
using ProgDvbEngine;
using ProgDvbNet;
using Win.Scheduler;
using Xunit;

namespace ZenveMex.Tests
{
	// The scheduler's jobs, through Win.Scheduler.List and Item against the native stand-in.
	// In the start's collection: the daily recording reads its channel from the channel file at the
	// platform's start.
	[Collection("Start")]
	public class SchedulerTests : OwnAppData, IClassFixture<StartedEngine>
	{
		/// <summary>
		/// Fails each test of the class early if the shared engine fixture did not start.
		/// </summary>
		public SchedulerTests(StartedEngine e) { Assert.True(e.Started); }

		/// <summary>
		/// Read-back items are compared to this value with Assert.Equal, so every field set here
		/// must survive the round trip.
		/// </summary>
		static readonly ChannelID Channel = new ChannelID
		{
			m_DevID = new DeviceID { m_DllID = 0x55, m_SubID = 2, m_Type = ETunerTypes.ett_Satellite },
			m_SID = 1201, m_TID = 1051, m_NID = 1, m_Frequency = 11494000,
		};

		// Whole seconds: the engine's day count keeps milliseconds only.
		static DateTime UtcIn(TimeSpan t)
		{
			DateTime now = DateTime.UtcNow;
			// Dropping the sub-second part lets exact DateTime comparisons pass after the round
			// trip; e.g. 12:00:07.480 plus one second gives 12:00:08.000.
			return new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, DateTimeKind.Utc) + t;
		}

		/// <summary>
		/// Null when no item has the ID, which the delete test relies on; SingleOrDefault throws if
		/// two items share it.
		/// </summary>
		static Item Read(int id) { return List.GetList().SingleOrDefault(i => i.m_ID == id); }

		static Item Recording(DateTime start)
		{
			// A weekly recording on days 1, 3 and 5 that ends 28 days on, so the first test can
			// check that each period field is read back.
			return new Item(start, TimeSpan.FromMinutes(95), Channel, "Film", "film.ts")
			{
				m_Period = EPeriod.EveryWeek, m_PeriodDays = new[] { 1, 3, 5 },
				m_UtcEndPeriodDateTime = start.AddDays(28), m_FinishCommand = ECommand.StandBy,
			};
		}

		// Added, read back, edited, read back: the edit is written over the item.
		[Fact]
		public void Recording_IsReadBackThroughTheListAndEdited()
		{
			DateTime start = UtcIn(TimeSpan.FromDays(2));
			Item item = Recording(start);
			int updates = 0;
			// Counts list-change notifications; the test expects exactly one from the Add.
			List.OnUpdateSchedulerList = (s, e) => updates++;
			try { Assert.True(List.Add(null, item)); }
			finally { List.OnUpdateSchedulerList = null; }
			// Taken after the Add, so the check after the edit proves the edit added no second
			// item.
			int count = List.GetList().Count;

			Item back = Read(item.m_ID);
			Assert.Equal(1, updates);
			Assert.Equal(EType.Record, back.m_Type);
			Assert.Equal(EStage.NotYetStarted, back.m_Stage);
			// ToUniversalTime leaves a UTC value unchanged and converts a local one, so the check
			// holds whichever kind the list returns.
			Assert.Equal(start, back.m_UtcStartTime.ToUniversalTime());
			Assert.Equal(TimeSpan.FromMinutes(95), back.m_Duration);
			Assert.Equal(Channel, back.m_ChannelID);
			Assert.Equal("Film", back.m_Name);
			Assert.Equal("film.ts", back.m_FileName);
			Assert.Equal(ECommand.StandBy, back.m_FinishCommand);
			Assert.Equal(EPeriod.EveryWeek, back.m_Period);
			Assert.Equal(new[] { 1, 3, 5 }, back.m_PeriodDays);
			Assert.Equal(start.AddDays(28), back.m_UtcEndPeriodDateTime.ToUniversalTime());

			start = UtcIn(TimeSpan.FromDays(4));
			// The replacement sets no period days, so the later null check shows the edit
			// overwrites the old days 1, 3 and 5.
			back.Assing(new Item(start, TimeSpan.FromMinutes(30), Channel, "News", "news.ts") { m_Period = EPeriod.EveryDay });
			List.SetItemAfterEdit(back);

			back = Read(item.m_ID);
			Assert.Equal(count, List.GetList().Count);
			Assert.Equal(start, back.m_UtcStartTime.ToUniversalTime());
			Assert.Equal(TimeSpan.FromMinutes(30), back.m_Duration);
			Assert.Equal("News", back.m_Name);
			Assert.Equal(EPeriod.EveryDay, back.m_Period);
			Assert.Null(back.m_PeriodDays);
			List.Remove(back);
		}

		[Fact]
		public void Recording_DeletedLeavesTheList()
		{
			Item item = Recording(UtcIn(TimeSpan.FromDays(1)));
			Assert.True(List.Add(null, item));
			List.Remove(item);
			Assert.Null(Read(item.m_ID));
		}

		// The scheduler's clock: a reminder fires when its start comes, not before.
		[Fact]
		public void Reminder_FiresWhenItsStartComes()
		{
			// The start is one second ahead, well inside the three-second wait below.
			DateTime start = UtcIn(TimeSpan.FromSeconds(1)), firedAt = DateTime.MinValue;
			Item item = new Item(EType.Reminder, start) { m_Duration = TimeSpan.FromMinutes(45), m_ChannelID = Channel, m_Name = "Match" };
			SReminderParams fired = null;
			int firedId = 0;
			var done = new ManualResetEvent(false);
			List.OnDoRemainder = (id, p) => { firedAt = DateTime.UtcNow; firedId = id; fired = p; done.Set(); return true; };
			try
			{
				Assert.True(List.Add(null, item));
				// False here means the reminder did not fire within three seconds.
				Assert.True(done.WaitOne(3000));
			}
			finally { List.OnDoRemainder = null; }

			// Shows that the reminder did not fire before its start.
			Assert.True(firedAt >= start);
			Assert.Equal(item.m_ID, firedId);
			Assert.Equal("Match", fired.m_Text);
			Assert.Equal(Channel, fired.m_ChannelID);
			Assert.Equal(start, fired.m_UtcStartTime.ToUniversalTime());
			Assert.Equal(TimeSpan.FromMinutes(45), fired.m_Duration);
			// The reminder has no period, so once it fires its stage stays Completed.
			Assert.Equal(EStage.Completed, Read(item.m_ID).m_Stage);
			List.Remove(item);
		}

		// A daily recording that comes due, handed on by the platform as the program starts it:
		// the engine plays the item's channel and records its file until its end, then reports the
		// stop, whose finish command the platform runs in the action list (as the UI hands it on);
		// the item moves on a day.
		[Fact]
		public void DailyRecording_ComingDueRecordsItsChannelThroughThePlatform()
		{
			string file = ChList.ChannelList.FileName();
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			// One group holding one channel, so the Single() call below finds exactly the channel
			// to record.
			File.WriteAllLines(file, new[] { "[Daily]", "1;Daily;TV;77;1;1" });
			Assert.True(MainCDManager._m.Start(new MainCDManager.StartParams { ChannelList = ChList.ChannelList._m, Progress = new StartHost() }));
			Channel ch = ChList.ChannelList._m.GetCurrentTree().GetChannels().Single();
			// Sets up the action list in which the platform runs the finish command.
			MainCDManager._m.InitActions();

			DateTime start = UtcIn(TimeSpan.FromSeconds(1)), stoppedAt = DateTime.MinValue;
			Item item = new Item(start, TimeSpan.FromSeconds(2), ch.m_ID, "News", "news.ts") { m_Period = EPeriod.EveryDay, m_FinishCommand = ECommand.PowerOff };
			CGraph graph = null;
			var started = new ManualResetEvent(false);
			var stopped = new ManualResetEvent(false);
			// A baseline, so the check after the stop compares only the requests this test causes.
			int powerOffs = PowerControl.m_Requests.Count;
			Engine.OnRecordStatusUpdate = (g, id, action, on) =>
			{
				// A true flag is the start report; any other report is the stop, which is passed
				// to the scheduler class as the UI does.
				if (on) { graph = g; started.Set(); return; }
				stoppedAt = DateTime.UtcNow;
				CSchedulerClass._m.AfterStopRecording2(id, on, action);
				stopped.Set();
			};
			try
			{
				Assert.True(List.Add(null, item));
				Assert.True(started.WaitOne(3000));
				CRecord.CRecordProcessID rec = graph.IsAnyRecordingInGraph();
				CRecord.CRecordStatus st = rec.GetStatus();
				Assert.Equal("Daily", Engine.GetCurrentChannel().m_Caption);
				Assert.Equal("news.ts", st.m_FileName);
				Assert.True(st.m_UtcStartTime >= start);
				// The finish time is the start plus the two-second duration, checked to within one
				// millisecond.
				Assert.True(Math.Abs((start.AddSeconds(2) - st.m_UtcFinishTime).TotalMilliseconds) < 1);
				// Once the recording starts, the daily item has already moved to the next day and
				// is pending again.
				Assert.Equal(start.AddDays(1), Read(item.m_ID).m_UtcStartTime.ToUniversalTime());
				Assert.Equal(EStage.NotYetStarted, Read(item.m_ID).m_Stage);

				Assert.True(stopped.WaitOne(4000));
				// The stop must come between two and three seconds after the start.
				Assert.InRange(stoppedAt, start.AddSeconds(2), start.AddSeconds(3));
				Assert.Null(graph.IsAnyRecordingInGraph());
				Assert.Equal(new[] { PowerControl.ERequest.PowerOff }, PowerControl.m_Requests.Skip(powerOffs).ToArray());
			}
			finally
			{
				// Stops a recording left running if an assertion failed before its end.
				graph?.IsAnyRecordingInGraph()?.Stop();
				Engine.OnRecordStatusUpdate = null;
				List.Remove(item);
			}
		}

		[Fact]
		public void Add_WithoutTheScheduler_IsRefused()
		{
			// With the scheduler shut down, Add returns false and the list stays empty.
			List.Done();
			try
			{
				// The finally restarts the engine, so the tests that follow find it started again.
				Assert.False(List.Add(null, Recording(UtcIn(TimeSpan.FromDays(1)))));
				Assert.Empty(List.GetList());
			}
			finally { Assert.True(Engine.Start(new DirectSync(), IntPtr.Zero)); }
		}
	}
}
