// Stand-in for the platform's scheduler processor on the UI side: holds the last recording that
// stopped with no further record in its graph, with its finish command, and the tuner counts it
// is given (none: the device layer that would count tuners is not here).
using ProgDvbEngine;

namespace ProgDvbNet
{
	public class CSchedulerClass
	{
		public static readonly CSchedulerClass _m = new CSchedulerClass();

		public static int m_TunerCount2;
		public int m_FreeTunerCount;

		public int GetFreeTunerCount()
		{
			return m_FreeTunerCount;
		}

		public CRecord.CRecordProcessID m_LastStopped;
		public bool m_bLastStarted;
		public int m_LastFinalAction;

		public void AfterStopRecording2(CRecord.CRecordProcessID recID, bool started, int finalAction)
		{
			m_LastStopped = recID;
			m_bLastStarted = started;
			m_LastFinalAction = finalAction;
		}
	}
}
