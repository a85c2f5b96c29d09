// Stand-in for the platform's power control: PowerOff requests are recorded here; the machine is
// not shut down. (StandBy and Hibernate go to the UI's suspend call.)
using System.Collections.Generic;

namespace ProgDvbNet
{
	public static class PowerControl
	{
		public enum ERequest
		{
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
