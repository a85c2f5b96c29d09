// Stand-in for the platform's start-up manager: reads the channel lists, starts and stops 002's
// engine with the UI's main window (the ISyncController), runs the UI's start-up steps
// (IStartupProgress) and sets up the action list; hands the scheduler's reminders to the UI and its
// set-channel, record and command on; keeps the last channel and opens it again at the next start.
using System;
using System.Windows.Forms;
using BaseTypes;
using ProgDvbEngine;
using ProgDvbNet.Actions;

namespace ProgDvbNet
{
	public class MainCDManager
	{
		/// <summary>
		/// The UI's side of the start (the main window).
		/// </summary>
		public interface IStartupProgress
		{
			void IStartupProgress_AfterStep();
			void IStartupProgress_RequestTvSourcesSetup(Providers.Provider prov, bool is_start_errror);
			void IStartupProgress_FirstAfterEngineStart(out bool is_start_errror);
		}

		public class StartParams
		{
			public ChList.ChannelList ChannelList;
			public IWin32Window Parent;
			public IStartupProgress Progress;
			public EPG.Data.EpgDataStorage.ITimeshiftEpgApi pTimeshiftEpgApi;
			public bool bNeedOSD;
			public string LastVersionOnSiteCfgPrefix1;
			public string HistoryUrl;
		}

		public static readonly MainCDManager _m = new MainCDManager();

		bool m_bStarted;

		/// <summary>
		/// Prepares the engine before the UI's main window exists; the engine starts in Start, where
		/// that window is known.
		/// </summary>
		public bool EnginePreinitialization(bool inNewProcess, bool noGraphMode)
		{
			return Engine.Preinitialization(inNewProcess, noGraphMode);
		}

		public void PreinitCPC()
		{
		}

		/// <summary>
		/// Starts the engine, its events handed to the UI through the main window, then runs the
		/// UI's first step; a start error asks the UI to set up the TV sources.
		/// </summary>
		public bool Start(StartParams p)
		{
			p.ChannelList?.RefreshChannelLists(null);
			ISyncController sync = (p.Parent as ISyncController) ?? (p.Progress as ISyncController);
			m_bStarted = Engine.Start(sync, p.Parent == null ? IntPtr.Zero : p.Parent.Handle);
			if (!m_bStarted)
				return false;
			EPG.EpgInstance.MainStorage.m_TimeshiftEpgApi = p.pTimeshiftEpgApi;
			// A reminder of the scheduler is shown by the UI.
			Win.Scheduler.List.OnDoRemainder = (id, r) => UIApi._m != null && UIApi._m.ActionList_DoReminder(r);
			// Its recording sets the item's channel (none when no list holds it, or when the licence
			// refuses a second picture), muted for NormalAndMute, then records the item's file on the
			// graph that gave; its command runs in the action list.
			Win.Scheduler.List.OnSetChannel = (id, mode, chId, providers) =>
			{
				Channel ch = ChList.ChannelList._m.FindChannel(chId);
				if (ch == null || ((mode == Win.Scheduler.ESetChannelMode.BackgroundRecord || mode == Win.Scheduler.ESetChannelMode.Child) &&
					!(UIApi._m != null && UIApi._m.ActionList_CheckAndShowLimitMessage())))
					return CGraph.GetInvalid();
				CGraph graph = Engine.SetChannel(ch, providers,
					mode == Win.Scheduler.ESetChannelMode.NormalAndMute ? ESetChildChannelMode.Normal : (ESetChildChannelMode)mode);
				int volume;
				bool mute;
				if (mode == Win.Scheduler.ESetChannelMode.NormalAndMute && graph.IsGood() && AV.GetVolume(out volume, out mute))
					AV.SetVolume2(volume, true);
				return graph;
			};
			Win.Scheduler.List.OnStartRecord = r =>
			{
				string error;
				CRecord.CRecordProcessID rec = r.m_Graph.StartRecord(r.m_FileName, out error, r.m_UtcEndOfClip, (int)r.m_ActionAfterFinish);
				return rec == null ? 0UL : rec.GetAsInt64();
			};
			Win.Scheduler.List.OnDoCommand = (id, cmd, param) => CActionList._m.ExecCmdLine(cmd.ToString());
			if (p.Progress != null)
			{
				bool error;
				p.Progress.IStartupProgress_FirstAfterEngineStart(out error);
				if (error)
					p.Progress.IStartupProgress_RequestTvSourcesSetup(null, true);
				p.Progress.IStartupProgress_AfterStep();
			}
			// The channel of the last run is opened again, when the lists still hold it; the UI
			// counts a channel opened in this mode as the first channel of the run.
			Channel last = FindLastChannel(p.ChannelList);
			if (last != null && UIApi._m != null)
				UIApi._m.ActionList_SetChannel(new UIApi.CSetChannelParams(last.m_ID, ESetChildChannelMode.Child));
			return true;
		}

		/// <summary>
		/// Stops the engine, then starts the program the UI switched to, if any.
		/// </summary>
		public void Stop()
		{
			if (m_bStarted)
				Engine.Stop();
			m_bStarted = false;
			bc.MyCrashManager.StartPending();
		}

		/// <summary>
		/// Stops listening for command lines from later copies of the program.
		/// </summary>
		public void StopAsyncProcesses()
		{
			CommonCPC.CommandLineSender.StopListening();
		}

		public void InitActions()
		{
			CActionList._m.Init();
		}

		/// <summary>
		/// Hands this program's own command line to the action list.
		/// </summary>
		public void DoCommandLint()
		{
			CActionList._m.ExecuteCommandLine(Environment.CommandLine, false);
		}

		/// <summary>
		/// Keeps the channel's ID, in its engine form, in the INI file for the next start.
		/// </summary>
		public unsafe void SaveLastChannelID(Channel ch)
		{
			byte[] id = new byte[ChannelID.EngineSize];
			fixed (byte* b = id)
				ch.m_ID.ToEngineFormat(b);
			CMyOptions.ProgDVB_Ini.WriteString("LastChannel", "ID", BitConverter.ToString(id));
		}

		/// <summary>
		/// The kept channel as the lists hold it; null when none was kept or the lists lost it.
		/// </summary>
		unsafe Channel FindLastChannel(ChList.ChannelList list)
		{
			string kept = CMyOptions.ProgDVB_Ini.ReadString("LastChannel", "ID", "");
			if (list == null || kept.Length != ChannelID.EngineSize * 3 - 1)
				return null;
			byte[] id = new byte[ChannelID.EngineSize];
			for (int i = 0; i < id.Length; i++)
				id[i] = Convert.ToByte(kept.Substring(i * 3, 2), 16);
			fixed (byte* b = id)
				return list.FindChannel(new ChannelID(b));
		}
	}
}
