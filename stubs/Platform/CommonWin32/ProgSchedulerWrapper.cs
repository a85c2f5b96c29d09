// Stand-in for the platform's link to the background record service: no such service runs
// beside this program, so there is no recording to take over.
using System;
using System.Collections.Generic;
using Win.Scheduler;

namespace CommonWin32.ProgService
{
	public static class ProgSchedulerWrapper
	{
		/// <summary>
		/// Gives the number of recordings the service still runs (put in list): none.
		/// </summary>
		public static int TakeControl(bool reconnection, List<CRecordServiceStatus> list, TimeSpan wait, object log)
		{
			return 0;
		}
	}
}
