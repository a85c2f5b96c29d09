// Stand-in for the platform's scheduler processor on the UI side: runs in the action list the
// finish command of a recording that stopped with no further record in its graph, and holds the
// tuner counts it is given (none: the device layer that would count tuners is not here).
using ProgDvbEngine;
using ProgDvbNet.Actions;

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

		public void AfterStopRecording2(CRecord.CRecordProcessID recID, bool started, int finalAction)
		{
			Win.Scheduler.ECommand command = (Win.Scheduler.ECommand)finalAction;
			if (!started && command != Win.Scheduler.ECommand.None)
				CActionList._m.ExecCmdLine(command.ToString());
		}
	}
}
