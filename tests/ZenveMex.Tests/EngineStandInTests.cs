using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using BaseTypes;
using ProgDvbEngine;
using Xunit;

namespace ZenveMex.Tests
{
	/// <summary>
	/// Hands engine events on at once, on the calling thread.
	/// </summary>
	class DirectSync : ISyncController
	{
		public void SyncController_BeginInvoke(Delegate method, object[] args) { method.DynamicInvoke(args); }
		public void SyncController_Invoke(Delegate method, object[] args) { method.DynamicInvoke(args); }
		public object SyncController_Invoke2(Delegate method, object[] args) { return method.DynamicInvoke(args); }
	}

	/// <summary>
	/// The main window's side of the start.
	/// </summary>
	class StartHost : DirectSync, ProgDvbNet.MainCDManager.IStartupProgress
	{
		public void IStartupProgress_AfterStep() { }
		public void IStartupProgress_RequestTvSourcesSetup(Providers.Provider prov, bool is_start_errror) { }
		public void IStartupProgress_FirstAfterEngineStart(out bool is_start_errror) { is_start_errror = false; }
	}

	// Runs alone, after the other tests: its tests start the platform, point the user's application
	// data elsewhere, or wait for the engine's reports of their own channel.
	[CollectionDefinition("Start", DisableParallelization = true)]
	public class StartCollection { }

	/// <summary>
	/// Starts the engine (the native stand-in beside the test assembly) once for the tests.
	/// </summary>
	public class StartedEngine
	{
		public readonly bool Started;
		public StartedEngine() { Started = Engine.Start(new DirectSync(), IntPtr.Zero); }

		// The user's application data (the INI file, the channel lists) is a folder of the run's own.
		static StartedEngine() { Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", OwnAppData.NewFolder()); }
	}

	/// <summary>
	/// For a test that needs the user's application data empty: a folder of its own while it runs.
	/// </summary>
	public abstract class OwnAppData : IDisposable
	{
		protected readonly string m_AppData = NewFolder();
		readonly string m_OldAppData = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

		protected OwnAppData() { Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_AppData); }

		internal static string NewFolder() { return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()); }

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_OldAppData);
			if (Directory.Exists(m_AppData))
				Directory.Delete(m_AppData, true);
		}
	}

	// The engine's jobs, through 002's public classes against the native stand-in.
	[Collection("Start")]
	public class EngineStandInTests : IClassFixture<StartedEngine>
	{
		// The stand-in's own ways in, where a real engine gets data from its device.
		[DllImport("libenginestub.so")] static extern byte EngineStub_PutTeletextPage(int page, int subpage, byte[] data, int length);

		readonly StartedEngine m_Engine;
		public EngineStandInTests(StartedEngine e) { m_Engine = e; }

		[Fact]
		public void Start_StartsTheEngine()
		{
			Assert.True(m_Engine.Started);
			Assert.True(Engine.IsStarted());
		}

		static Channel NewChannel(string caption, int sid)
		{
			var ch = new Channel { m_Caption = caption, m_SID = sid, m_ChannelType = EChannelType.TV };
			ch.m_ID.SetFromChannel(ch, 1, 1);
			return ch;
		}

		// The TV screen's caption hides once the picture has started: the engine reports the channel
		// change, then the picture's start once the call that set the channel has returned (the lock
		// stands for the main window's busy dispatcher). A set with no channel leaves the graph empty.
		[Fact]
		public void SetChannel_MakesItTheCurrentChannelAndReportsIt()
		{
			var reports = new List<string>();
			var started = new AutoResetEvent(false);
			Engine.CAfterChannelOfFileChange report = (g, ch, file, isFile) => { lock (reports) reports.Add("channel " + ch.m_Caption); };
			Engine.OnAfterChannelChange += report;
			Engine.OnAfterRenderInit = g => { lock (reports) reports.Add("picture " + Engine.GetCurrentChannel().m_Caption); started.Set(); };
			CGraph graph;
			try
			{
				lock (reports)
				{
					graph = Engine.SetChannel(NewChannel("Channel One", 11), null, ESetChildChannelMode.Normal);
					reports.Add("returned");
				}
				Assert.True(started.WaitOne(5000));
				Assert.False(graph.IsInvalid());
				Assert.Equal(new[] { "channel Channel One", "returned", "picture Channel One" }, reports);
				Assert.Equal(11, Engine.GetCurrentChannel().m_SID);
				Assert.Equal("Channel One", graph.GetCurrentChannel().m_Caption);
			}
			finally
			{
				Engine.OnAfterChannelChange -= report;
				Engine.OnAfterRenderInit = null;
			}
			Engine.SetChannel(null, null, ESetChildChannelMode.Normal);
			Assert.Null(graph.GetCurrentChannel());
		}

		[Fact]
		public void Graph_AddedSelectedAndClosed()
		{
			CGraph first = Engine.SetChannel(NewChannel("Main", 13), null, ESetChildChannelMode.Normal);
			int before = Engine.GetGraphDescriptionList().m_List.Length;
			CGraph second = Engine.SetChannel(NewChannel("Second", 14), null, ESetChildChannelMode.AddBlankGraph);
			Assert.Equal(before + 1, Engine.GetGraphDescriptionList().m_List.Length);
			Assert.True(second.Select());
			Assert.Equal("Second", Engine.GetCurrentChannel().m_Caption);
			Assert.True(second.Close());
			Assert.Equal(before, Engine.GetGraphDescriptionList().m_List.Length);
			Assert.False(second.Select());
			first.Select();
		}

		[Fact]
		public void VideoWindow_SettingsAreReadBack()
		{
			CGraph graph = Engine.SetChannel(NewChannel("Video", 15), null, ESetChildChannelMode.Normal);
			var vw = new CVideoWindow(graph);
			Assert.True(vw.SetZoom2(130));
			Assert.True(vw.SetRatio(ERatio.r_16x10));
			Assert.True(vw.SetLetterBox(ELetterBox.SuperZoom));
			Assert.True(vw.Set3DFormat(E3DFormat.TopBottom_HalfHeight));
			Assert.Equal(130, vw.GetZoom());
			Assert.Equal(ERatio.r_16x10, vw.GetRatio());
			Assert.Equal(ELetterBox.SuperZoom, vw.GetLetterBox());
			Assert.Equal(E3DFormat.TopBottom_HalfHeight, vw.Get3DFormat());
			Assert.Equal(-7, CVideoWindow.SetParallax(-7));
			Assert.Equal(-7, CVideoWindow.GetParallax());
		}

		// A channel pauses and resumes; a file played is sent to its begin, then to its end, where
		// it finishes.
		[Fact]
		public void Playback_PausesResumesAndFinishesAFileAtItsEnd()
		{
			CGraph graph = Engine.SetChannel(NewChannel("Paused", 16), null, ESetChildChannelMode.Normal);
			var vw = new CVideoWindow(graph);
			bool was = vw.IsPaused();
			Playback.Pause();
			Assert.NotEqual(was, vw.IsPaused());
			Playback.Pause();
			Assert.Equal(was, vw.IsPaused());
			int finished = 0;
			Engine.OnFilePlaybackFinish = g => finished++;
			try
			{
				Assert.True(Playback.Play("clip.ts"));
				Assert.True(Playback.NavToBegin());
				Assert.Equal(0, finished);
				Assert.True(Playback.NavToEnd());
				Assert.Equal(1, finished);
			}
			finally { Engine.OnFilePlaybackFinish = null; Playback.Stop(); }
		}

		// Started on the current-graph value as the Record command does, then stopped while another
		// graph is selected; a second record starts once the first is gone.
		[Fact]
		public void Recording_StartsReportsItsStateAndStopsTwice()
		{
			var states = new List<bool>();
			Engine.OnRecordStatusUpdate = (g, id, action, started) => states.Add(started);
			try
			{
				CGraph graph = Engine.SetChannel(NewChannel("Rec", 17), null, ESetChildChannelMode.Normal);
				string file = Path.Combine(Path.GetTempPath(), "zenvemex-test.ts");
				File.WriteAllBytes(file, new byte[321]);
				for (int n = 0; n < 2; n++)
				{
					string error;
					CRecord.CRecordProcessID rec = CGraph.GetCurrentValue().StartRecord(file, out error, DateTime.MinValue, 0);
					Assert.True(CRecord.IsAnyRecording());
					CRecord.CRecordStatus st = rec.GetStatus();
					Assert.Equal(file, st.m_FileName);
					Assert.Equal(321, st.m_FileSize);
					Assert.Equal(DateTime.MinValue, st.m_UtcFinishTime);
					CGraph other = Engine.SetChannel(NewChannel("Other", 19), null, ESetChildChannelMode.AddBlankGraph);
					other.Select();
					Assert.True(rec.Stop());
					other.Close();
					graph.Select();
					Assert.Null(graph.IsAnyRecordingInGraph());
				}
				Assert.Equal(new[] { true, false, true, false }, states);
				File.Delete(file);
			}
			finally { Engine.OnRecordStatusUpdate = null; }
		}

		[Fact]
		public void Recording_OnNoGraphIsRefusedWithTheEnginesText()
		{
			string error;
			Assert.Null(CGraph.GetInvalid().StartRecord("x.ts", out error, DateTime.MinValue, 0));
			Assert.Equal(Engine.GetLastErrorText(), error);
		}

		[Fact]
		public void Signal_OfTheTunedDevice()
		{
			Channel ch = NewChannel("Signal", 18);
			CGraph graph = Engine.SetChannel(ch, null, ESetChildChannelMode.Normal);
			CSignalInfo info = CDeviceInfo.GetSignalState(graph);
			Assert.True(info.m_bSignalLocked);
			Assert.Equal(100, info.m_LevelPercent);
			Assert.True(CDeviceInfo.StaticCheckAttributes(ch.m_ID.m_DevID, CDeviceInfo.EAttributes.IsStarted));
			Assert.False(CDeviceInfo.StaticCheckAttributes(ch.m_ID.m_DevID, CDeviceInfo.EAttributes.IsNetwork));
		}

		[Fact]
		public unsafe void BackCalls_DropAnEmptyListAndAShortRecord()
		{
			List<Channel> received = null;
			int tunerReports = 0;
			var lists = Engine.OnReceiveChannelList;
			var current = Engine.OnGetChannelList;
			Engine.OnReceiveChannelList = l => received = l;
			Engine.OnGetChannelList = null;
			Engine.OnUpdateTunerState = (d, s) => tunerReports++;
			try
			{
				Module1.HandleReceiveChannelList(null, null, 0);
				Assert.Empty(received);
				Assert.Equal(0, Module1.GetCurrentChannelList(null, null));
				byte* state = stackalloc byte[80];
				for (int i = 0; i < 80; i++) state[i] = 0;
				*(int*)state = 40;
				Module1.HandleUpdateTunerState(null, (TDeviceTunerState*)state);
				Assert.Equal(0, tunerReports);
				*(int*)state = 80;
				Module1.HandleUpdateTunerState(null, (TDeviceTunerState*)state);
				Assert.Equal(1, tunerReports);
			}
			finally { Engine.OnReceiveChannelList = lists; Engine.OnGetChannelList = current; Engine.OnUpdateTunerState = null; }
		}

		[Fact]
		public void CIMenu_OpensThroughTheBackCall()
		{
			CIMenu menu = null;
			CI.OnUpdateMenu = m => menu = m;
			try
			{
				Assert.True(CI.OpenMenu(0));
				Assert.NotNull(menu);
				Assert.True(menu.m_bIsMenu);
				CI.CloseMenu(0);
			}
			finally { CI.OnUpdateMenu = null; }
		}

		[Fact]
		public void TeletextPage_IsReportedWhenItArrives()
		{
			int page = 0, subpage = 0, count = 0;
			Teletext.OnPageUpdated = (p, s, c) => { page = p; subpage = s; count = c; };
			try
			{
				Assert.Equal(1, EngineStub_PutTeletextPage(0x100, 1, new byte[] { 0x41, 0x42 }, 2));
				Assert.Equal(0x100, page);
				Assert.Equal(1, subpage);
				Assert.Equal(1, count);
			}
			finally { Teletext.OnPageUpdated = null; }
		}

	}
}
