/*
 * Checks conversions that run in managed code alone: version text, splitting a command line into
 * action-list commands, and the binary records that carry channels, provider parameters and
 * scheduler items to and from the engine. The record tests lay out raw bytes at fixed offsets with
 * pointers and compare the managed objects built from them.
 */
using System;
using System.Collections.Generic;
using BaseTypes;
using ProgDvbEngine;
using Xunit;

namespace ZenveMex.Tests
{
	// The engine's own rules that run without the native engine.
	public class EngineRulesTests
	{
		[Fact]
		public void VersionAsString_PluginAndEngineForms()
		{
			Assert.Equal("1.23", Engine.VersionAsString(123, 100));
			Assert.Equal("1.234", Engine.VersionAsString(1234, 1000));
			// The last case expects three decimals although 7 is not a power of ten, so the second
			// argument does not act as a plain divisor.
			Assert.Equal("12.345", Engine.VersionAsString(12345, 7));
		}

		/// <summary>
		/// Keeps each command line handed to ExecCmdLine, in order, for the assertions.
		/// </summary>
		class Recorder : IActionListInfo
		{
			public List<string> Commands = new List<string>();
			public bool SendRemoteControlKey(string keys) { return true; }
			public int ExecCmdLine(string cmd) { Commands.Add(cmd); return 0; }
		}

		[Fact]
		public void ParseCommandLine_HandsEachSwitchToTheActionList()
		{
			var r = new Recorder();
			// The action-list info is shared engine state, so the finally block resets it to null.
			Engine.SetActionListInfo(r);
			try
			{
				CProgDvbCommandWindow.ParseCommandLine("prog.exe /ch:5:x/Fullscreen");
				// Each '/' starts a switch and the program name is dropped; in "/ch:5:x" the first
				// colon becomes '@' and the later one stays.
				Assert.Equal(new[] { "ch@5:x", "Fullscreen" }, r.Commands);
				r.Commands.Clear();
				CProgDvbCommandWindow.ParseCommandLine("no switches");
				Assert.Empty(r.Commands);
			}
			finally { Engine.SetActionListInfo(null); }
		}

		[Fact]
		public unsafe void Channel_RoundTripsThroughTheEngineRecord()
		{
			var ch = new Channel
			{
				m_Frequency = 11778000, m_SID = 0x1234, m_NID = 7, m_TID = 1001, m_Caption = "Ärte HD",
				m_ChannelNumber = 42, m_ChannelType = EChannelType.TV, m_3DFormat = E3DFormat.SBS_HalfWidth,
			};
			ch.m_ID.m_DevID = new DeviceID { m_DllID = 0x1122334455667788UL, m_SubID = 3, m_Type = ETunerTypes.ett_Terrestrial };
			ch.m_ID.SetFromChannel(ch, ch.m_TID, ch.m_NID);
			ch.m_LngStreams.Add(new LngStream { m_Pid = 101, m_StreamType = EStreamTypes.Audio, m_Language = "deu" });

			// The byte just past EngineSize holds the guard 0xAA, which must survive
			// ToEngineFormat, so the writer stays within EngineSize bytes.
			byte* rec = stackalloc byte[Channel.EngineSize + 1];
			rec[Channel.EngineSize] = 0xAA;
			ch.ToEngineFormat(rec);
			Assert.Equal(0xAA, rec[Channel.EngineSize]);
			Assert.Equal(0x1234, *(ushort*)(rec + 4));

			var back = new Channel(rec);
			Assert.Equal("Ärte HD", back.m_Caption);
			Assert.Equal(42, back.m_ChannelNumber);
			Assert.Equal(EChannelType.TV, back.GetChannelType());
			Assert.Equal(E3DFormat.SBS_HalfWidth, back.m_3DFormat);
			Assert.Equal(101, back.m_LngStreams[0].m_Pid);
			Assert.Equal("deu", back.m_LngStreams[0].m_Language);
			Assert.Equal(ch.m_ID, back.m_ID);
			Assert.Equal(0x1122334455667788UL, back.m_ID.m_DevID.m_DllID);
			Assert.Equal(1001, back.m_ID.m_TID);
		}

		[Fact]
		public unsafe void ProviderParams_AreReadFromTheEngineRecord()
		{
			byte* rec = stackalloc byte[112];
			// Cleared first, so every field the test does not set reads as zero, which the false
			// flag checked at the end relies on.
			for (int i = 0; i < 112; i++) rec[i] = 0;
			*(int*)rec = 192;
			*(int*)(rec + 8) = 9750;
			rec[20] = 1;
			new DeviceID { m_DllID = 5, m_SubID = 2, m_Type = ETunerTypes.ett_Satellite }.ToEngineFormat(rec + 24);
			*(int*)(rec + 40) = 1; *(int*)(rec + 44) = 3;
			*(int*)(rec + 104) = 500;
			rec[108] = 1;

			var p = new CProviderParams((TProviderParams*)rec);
			Assert.Equal(192, p.m_AngularPositionX10);
			Assert.Equal(9750, p.m_LOF1);
			Assert.True(p.m_Power);
			Assert.Equal(2u, p.m_DeviceID.m_SubID);
			Assert.Equal(3, p.m_DiseqDevices[0].m_PortOrPosition);
			Assert.Equal(500, p.m_BufferingInMs);
			Assert.True(p.m_bDynamicUrl);
			Assert.False(p.m_bNotOpenNextClipAfterFinish);
		}

		[Fact]
		public unsafe void SchedulerItem_ConvertsEngineTimes()
		{
			var it = new Win.Scheduler.SItem();
			var start = new DateTime(2026, 12, 24, 20, 15, 0, DateTimeKind.Utc);
			it.m_ID = 7;
			// The start goes in as an OLE Automation date in UTC; the item's m_UtcStartTime is
			// expected to equal its local-time form.
			it.m_UtcStartTime.m_Value = start.ToOADate();
			it.m_Duration = TimeSpan.FromMinutes(90).Ticks;
			// Period days are letters: 'a' and 'c' become day numbers 0 and 2.
			it.m_PeriodDays[0] = 'a'; it.m_PeriodDays[1] = 'c';
			bool ok;
			var item = new Win.Scheduler.Item(&it, &ok);
			Assert.True(ok);
			Assert.Equal(start.ToLocalTime(), item.m_UtcStartTime);
			Assert.Equal(TimeSpan.FromMinutes(90), item.m_Duration);
			Assert.Equal(new[] { 0, 2 }, item.m_PeriodDays);
			Assert.Equal("#7", item.GetIDAsString());
		}
	}
}
