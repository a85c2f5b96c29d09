// Stand-in for the platform's power control: StandBy and PowerOff requests are recorded here; the
// machine is not put to sleep or shut down.
using System.Collections.Generic;

namespace ProgDvbNet
{
	public static class PowerControl
	{
		public enum ERequest
		{
			StandBy,
			PowerOff,
		}

		public static readonly List<ERequest> m_Requests = new List<ERequest>();

		public static bool Request(ERequest request)
		{
			m_Requests.Add(request);
			ProgDvbCommon.UILog.Log("Power request: " + request);
			return true;
		}
	}
}
