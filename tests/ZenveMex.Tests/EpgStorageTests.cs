using System;
using System.Linq;
using System.Runtime.InteropServices;
using BaseTypes;
using EPG;
using ProgDvbEngine;
using Xunit;

namespace ZenveMex.Tests
{
	// The EPG screen reads the guide storage; the engine fills it through its EPG back-call.
	public class EpgStorageTests : IClassFixture<StartedEngine>
	{
		[DllImport("libenginestub.so")] static extern byte EngineStub_PutEpgEvent(byte[] ev);

		static unsafe byte[] EpgEventRecord(string caption, long durationTicks)
		{
			var ev = new byte[8984];
			fixed (byte* b = ev)
			{
				*(int*)b = 8984;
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
		public void EpgEvent_FromTheEngineIsReadFromTheStorage()
		{
			var storage = EpgInstance.MainStorage;
			var id = new ChannelID { m_SID = 77, m_TID = 5, m_NID = 6 };
			Assert.Equal(1, EngineStub_PutEpgEvent(EpgEventRecord("Evening News", TimeSpan.FromMinutes(30).Ticks)));
			EpgEvent ev = storage.FindGlobal(id).Events.Single(e => e.Caption == "Evening News");
			Assert.Equal(1234, ev.m_EventID);
			Assert.Equal(new DateTime(2026, 12, 13, 20, 30, 0), ev.UtcEndTime);

			// An event without a duration is dropped on the way.
			EngineStub_PutEpgEvent(EpgEventRecord("Empty", 0));
			Assert.DoesNotContain(storage.FindGlobal(id).Events, e => e.Caption == "Empty");
		}
	}
}
