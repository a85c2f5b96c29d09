// Stand-ins for the platform's engine options: the volume-change event (handed on from 002's
// Engine.OnUpdateMuteAndVolume) and the time-shift settings.
using System;
using ProgDvbEngine;

namespace CPC
{
	public static class CpcEnginesOptions
	{
		public static event EventHandler AudioLevelChanged;

		static CpcEnginesOptions()
		{
			Engine.OnUpdateMuteAndVolume += (s, e) => AudioLevelChanged?.Invoke(s, e);
		}
	}
}

namespace CPC.Engines
{
	public static class EnginesSettings
	{
		public class CTimeShift
		{
			public ETimeShiftMode m_TsMode;
			public int m_TsBufferSize;
		}

		public static readonly CTimeShift TimeShift = new CTimeShift();
	}
}
