/*
 * Settings holds remote-control options as plain fields with no logic.
 */
namespace ProgDvbEngine
{
    using System;

    public class RemoteControl
    {
        public class Settings
        {
            public string m_RcModuleID;
            public bool m_bOnlyFromThisModule;
            public bool m_StartupTreyTool;
            public string m_KeyForProgDvbStart;
            public string m_LaunchExeName;
            public bool m_bAnyKey;
            public TimeSpan m_MinFirstDelay;
            public TimeSpan m_MinSecondDelay;
        }
    }
}
