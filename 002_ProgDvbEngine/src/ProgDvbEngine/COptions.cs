/*
 * Plain bag of engine options. The empty constructor sets nothing, so every flag starts false,
 * m_AdditionDelayAfterSetTransponder starts as TimeSpan.Zero and m_MinSymbolRate starts as 0.
 */
namespace ProgDvbEngine
{
    using System;
    using System.Diagnostics;

    public class COptions
    {
        public bool m_bPsiCheckCRC;
        public bool m_bResfeshLevel;
        public bool m_bSendDiseqCommandEveryLock;
        public bool m_bLockTunerEveryChannelChange;
        public bool m_bPlayTimePmtParser;
        public bool m_bPlayTimePatParser;
        public bool m_bDisableScreenSaver;
        public TimeSpan m_AdditionDelayAfterSetTransponder;
        public bool m_bEnableCI;
        public bool m_bUseOnlyOneCPU;
        public ProcessPriorityClass m_ProcessPriority;
        public bool m_bDebug_ShowAllMessages;
        public int m_MinSymbolRate;

        public COptions()
        {
        }
    }
}
