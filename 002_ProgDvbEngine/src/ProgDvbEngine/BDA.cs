/*
 * Holds the settings a BDA tuner dialog exchanges: the device, a list of mode names with a
 * selected index, the DiSEqC repeat count and delay, and several tuner option flags.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Net.Cache;

namespace ProgDvbEngine
{
	namespace Dialogs
	{
		/// <summary>
		/// Это параметры диалога BDATunerDlgEx
		/// </summary>
		public class BDA: Base
		{
			public BaseTypes.DeviceID m_DeviceID;
			public List<string> m_Modes;
			public int          m_ModeIndex;
			public int                  m_DiseqRepeatCount2;
			public TimeSpan             m_DiseqDelay;
			public bool m_IsNotStartMoreOneDeviceAtOnce;
			public bool m_IsUseTunerRequest;
			public bool m_IsUseDemultiplexor;
			public bool m_IsUseSymbolrateinKS;
			public bool m_bHybridTuner_C_T;
			public bool m_bHybridTuner_C_T_Possible;
		}
	}
}
