// Stand-in for the platform's scheduler processor: only its log, which the UI hands to the record
// service check; no log is kept.
namespace ProvidersEngine.Scheduler
{
	public static class SchedulerProcessor
	{
		public static object g_Log;
	}
}
