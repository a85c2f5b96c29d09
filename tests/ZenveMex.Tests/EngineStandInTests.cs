using System;
using System.Runtime.InteropServices;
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
	/// Starts the engine (the native stand-in beside the test assembly) once for the tests.
	/// </summary>
	public class StartedEngine
	{
		public readonly bool Started;
		public StartedEngine() { Started = Engine.Start(new DirectSync(), IntPtr.Zero); }
	}

	// The engine's jobs, through 002's public classes against the native stand-in.
	public class EngineStandInTests : IClassFixture<StartedEngine>
	{
		// The stand-in's own ways in, where a real engine gets data from its device.
		[DllImport("libenginestub.so")] static extern byte EngineStub_PutTeletextPage(int page, int subpage, byte[] data, int length);
		[DllImport("libenginestub.so")] static extern byte EngineStub_PutEpgEvent(byte[] ev);

		readonly StartedEngine m_Engine;
		public EngineStandInTests(StartedEngine e) { m_Engine = e; }

		[Fact]
		public void Start_StartsTheEngine()
		{
			Assert.True(m_Engine.Started);
			Assert.True(Engine.IsStarted());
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

		static unsafe byte[] EpgEventRecord(int size, string caption, long durationTicks)
		{
			var ev = new byte[8984];
			fixed (byte* b = ev)
			{
				*(int*)b = size;
				new ChannelID { m_SID = 77, m_TID = 5, m_NID = 6 }.ToEngineFormat(b + 4);
				*(int*)(b + 36) = 1234;
				*(double*)(b + 40) = new DateTime(2026, 12, 13, 20, 0, 0).ToOADate();
				*(long*)(b + 48) = durationTicks;
				for (int i = 0; i < caption.Length; i++) ((char*)(b + 64))[i] = caption[i];
				*(ushort*)(b + 8970) = 5;
				*(ushort*)(b + 8972) = 6;
			}
			return ev;
		}

		[Fact]
		public void EpgEvent_ReachesTheStreamHandler()
		{
			EpgEvent got = null;
			EPGStreamManager.NewEpgEventParams at = default(EPGStreamManager.NewEpgEventParams);
			EPGStreamManager.SetCallbackFunc((p, e) => { at = p; got = e; });
			try
			{
				Assert.Equal(1, EngineStub_PutEpgEvent(EpgEventRecord(8984, "Evening News", TimeSpan.FromMinutes(30).Ticks)));
				Assert.Equal("Evening News", got.Caption);
				Assert.Equal(1234, got.m_EventID);
				Assert.Equal(new DateTime(2026, 12, 13, 20, 30, 0), got.UtcEndTime);
				Assert.Equal(77, at.ChannelID.m_SID);
				Assert.Equal(5, at.TID);
				Assert.Equal(1, EPGStreamManager.TotalReceivedCounter);

				// An event without a duration is dropped.
				got = null;
				EngineStub_PutEpgEvent(EpgEventRecord(8984, "Empty", 0));
				Assert.Null(got);
			}
			finally { EPGStreamManager.SetCallbackFunc(null); }
		}
	}
}
