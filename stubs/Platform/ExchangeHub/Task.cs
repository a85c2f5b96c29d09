// Stand-in for the platform's download tasks (version checks and updates): tasks are held and can
// be aborted, but none runs, as the stand-ins make no network calls.
using System.Collections.Generic;

namespace ExchangeHub
{
	public class Task
	{
		public enum EForceMode
		{
			Normal,
		}

		public bool m_bAborted;

		public void Abort()
		{
			m_bAborted = true;
		}
	}
}

namespace ExchangeHub.AppUpdate
{
	public class VersionParams
	{
		public string Version;
	}

	public class HistoryBaseDownloaderTask : Task
	{
		public delegate void NewVersionEventHandler(VersionParams version);
	}

	/// <summary>
	/// Would fetch the version history and report a newer version; it is never run.
	/// </summary>
	public class HistoryDownloaderTask : HistoryBaseDownloaderTask
	{
		public readonly EForceMode m_Mode;
		public readonly NewVersionEventHandler m_OnNewVersion;

		public HistoryDownloaderTask(EForceMode mode, NewVersionEventHandler onNewVersion)
		{
			m_Mode = mode;
			m_OnNewVersion = onNewVersion;
		}
	}

	public class TaskManager
	{
		public static readonly TaskManager _m = new TaskManager();

		public readonly List<Task> m_Tasks = new List<Task>();

		public void AddTasks(List<Task> tasks)
		{
			m_Tasks.AddRange(tasks);
		}
	}
}
