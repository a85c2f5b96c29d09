// Stand-in for the platform's scheduler processor on the UI side: holds the last recording that
// stopped with no further record in its graph, with its finish command.
using ProgDvbEngine;

namespace ProgDvbNet
{
	public class CSchedulerClass
	{
		public static readonly CSchedulerClass _m = new CSchedulerClass();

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
