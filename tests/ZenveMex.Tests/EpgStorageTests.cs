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

		static unsafe byte[] EpgEventRecord(string caption, long durationTicks, int hour)
		{
			var ev = new byte[8984];
			fixed (byte* b = ev)
			{
				*(int*)b = 8984;
				new ChannelID { m_SID = 77, m_TID = 5, m_NID = 6 }.ToEngineFormat(b + 4);
				*(int*)(b + 36) = 1234;
				*(double*)(b + 40) = new DateTime(2026, 12, 13, hour, 0, 0).ToOADate();
				*(long*)(b + 48) = durationTicks;
				for (int i = 0; i < caption.Length; i++) ((char*)(b + 64))[i] = caption[i];
				*(ushort*)(b + 8970) = 5;
				*(ushort*)(b + 8972) = 6;
			}
			return ev;
		}

		// Two events with a gap between them: at noon no event runs and the evening's is next.
		[Fact]
		public void EpgEvent_FromTheEngineIsReadFromTheStorage()
		{
			var storage = EpgInstance.MainStorage;
			var id = new ChannelID { m_SID = 77, m_TID = 5, m_NID = 6 };
			Assert.Equal(1, EngineStub_PutEpgEvent(EpgEventRecord("Morning", TimeSpan.FromHours(1).Ticks, 10)));
			Assert.Equal(1, EngineStub_PutEpgEvent(EpgEventRecord("Evening News", TimeSpan.FromMinutes(30).Ticks, 20)));
			EpgEvent ev = storage.FindGlobal(id).Events.Single(e => e.Caption == "Evening News");
			Assert.Equal(1234, ev.m_EventID);
			Assert.Equal(new DateTime(2026, 12, 13, 20, 30, 0), ev.UtcEndTime);

			var noon = new DateTime(2026, 12, 13, 12, 0, 0);
			var ch = storage.FindGlobal(id);
			Assert.Null(ch.unsafeGetEventByOrder(EEventOrder.Current, noon));
			Assert.Equal("Evening News", ch.unsafeGetEventByOrder(EEventOrder.Next1, noon).Caption);
			Assert.Null(EpgInstance.GetEpgItemForRecord(id, noon));
			Assert.Equal("Morning", EpgInstance.GetEpgItemForRecord(id, noon.AddHours(-1.5)).m_Caption);

			// An event without a duration is dropped on the way.
			EngineStub_PutEpgEvent(EpgEventRecord("Empty", 0, 22));
			Assert.DoesNotContain(storage.FindGlobal(id).Events, e => e.Caption == "Empty");
		}
	}
}
