/*
 * Carries one snapshot of signal and network state as public fields. The constructor clears only
 * the level, quality, lock and error fields; the rest keep their zero defaults.
 */
using Microsoft.VisualC;

namespace ProgDvbEngine
{
	public class CSignalInfo
	{
		/// <summary>
		/// Negative values are failures, and values from Offline at 0 up to Playing at 6 are
		/// progress states, so a single less-than-zero test detects any failure.
		/// </summary>
		public enum ENetworkConnectionStatus
		{
            Error = -1,

            NetError_NoAdsOnly = -122,

            NetError_AceNotInstalled = -121,

            NetError_CannotFindActivePeers = -120,

            NetError_401InvalidLoginPass = -114,

            NetError_NotSupported = -113,

            NetError_WindowsMediaNotInstalled = -112,

            NetError_TimeOut = -111,

            NetError_HtmlAnswer = -110,

            NetError_ResourceNotFounded404 = -109,

            NetError_AnswerNotRecognized = -108,

            NetError_InvalidURL = -107,

            NetError_SendDataFailed = -106,

            NetError_ConnectionFailed = -105,

            NetError_DnsError = -104,

            NetError_BadAddress = -103,

            NetError_HostNotFounded = -102,

            Playing = 6,

            Buffering = 5,

            Analysing = 4,

            Connecting = 3,

            Locating2 = 2,

            LinkUpdating = 1,

            Offline = 0
		}

		public int m_LevelPercent;

		public int m_LevelMDecibel;

		public bool m_bLevelMDecibelPresent;

		public int m_Quality;

		public bool m_bSignalLocked;

		public bool m_bSignalPresent;

		public bool m_bErrorMessagePresent;

		public long m_TrafficCounter;

		/// <summary>
		/// A fresh instance reads Offline, because the field's zero default equals that member.
		/// </summary>
		public CSignalInfo.ENetworkConnectionStatus m_NetworkStatus;

		public long m_DroppedTraffic;

		public int m_TrafficSpeedCurrent;

		public int m_TrafficSpeedMiddle;

		public int m_Peers;

		public CSignalInfo()
		{
			this.m_bSignalLocked = false;
			this.m_bSignalPresent = false;
			this.m_Quality = 0;
			this.m_LevelMDecibel = 0;
			this.m_LevelPercent = 0;
			this.m_bErrorMessagePresent = false;
		}
	}
}
