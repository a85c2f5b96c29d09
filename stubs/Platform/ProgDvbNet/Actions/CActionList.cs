// Stand-in for the platform's action list: named commands and key bindings. Each command hands
// on to the UI (UIApi._m, UIApi.m_pOsdManager) or to the power stand-in; keys the list does not
// bind go to the UI's popups as remote-control keys.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using BaseTypes;
using ProgDvbEngine;

namespace ProgDvbNet.Actions
{
	public class CAction
	{
		public readonly string m_Name;
		public readonly Keys m_Key;
		public readonly string m_ParamHint;
		readonly Func<CAction, string, bool> m_Do;

		public CAction(string name, Keys key, string paramHint, Func<CAction, string, bool> action)
		{
			m_Name = name;
			m_Key = key;
			m_ParamHint = paramHint;
			m_Do = action;
		}

		public string GetParamHint()
		{
			return m_ParamHint;
		}

		public bool Execute(string param)
		{
			return m_Do(this, param);
		}
	}

	public class CActionList : IActionListInfo
	{
		public static readonly CActionList _m = new CActionList();

		readonly Dictionary<string, CAction> m_Actions = new Dictionary<string, CAction>(StringComparer.OrdinalIgnoreCase);
		readonly List<string> m_Pending = new List<string>();
		readonly Dictionary<ChannelID, int> m_ChannelCounters = new Dictionary<ChannelID, int>();
		bool m_bEnabled;
		bool m_bSubtitles;

		public readonly CSleepTimer m_SleepTimer = new CSleepTimer();

		/// <summary>
		/// Keys the list gives to the UI's popups as remote-control keys.
		/// </summary>
		static readonly Dictionary<Keys, COSDManager.EKeys> m_RcKeys = new Dictionary<Keys, COSDManager.EKeys>
		{
			{ Keys.Left, COSDManager.EKeys.Left }, { Keys.Right, COSDManager.EKeys.Right },
			{ Keys.Up, COSDManager.EKeys.Up }, { Keys.Down, COSDManager.EKeys.Down },
			{ Keys.Return, COSDManager.EKeys.OK }, { Keys.Escape, COSDManager.EKeys.CANCEL },
			{ Keys.Back, COSDManager.EKeys.Back }, { Keys.Apps, COSDManager.EKeys.Menu },
			{ Keys.F5, COSDManager.EKeys.Key_RED }, { Keys.F6, COSDManager.EKeys.Key_GREEN },
			{ Keys.F7, COSDManager.EKeys.Key_YELLOW }, { Keys.F8, COSDManager.EKeys.BLUE },
		};

		public IUIApi m_pInterfaceApi { get { return UIApi._m; } }

		/// <summary>
		/// The commands and their keys; called once, from MainCDManager.InitActions.
		/// </summary>
		internal void Init()
		{
			IOSDManager osd() => UIApi.m_pOsdManager;
			Add("Exit", Keys.None, (a, p) => UIApi._m != null && UIApi._m.ActionList_Exit());
			Add("StandBy", Keys.None, (a, p) => UIApi._m != null && UIApi._m.ActionList_SetSuspendState(PowerState.Suspend));
			Add("Hibernate", Keys.None, (a, p) => UIApi._m != null && UIApi._m.ActionList_SetSuspendState(PowerState.Hibernate));
			Add("PowerOff", Keys.None, (a, p) => PowerControl.Request(PowerControl.ERequest.PowerOff));
			Add("ChannelInfo", Keys.I, (a, p) => osd() != null && osd().Actions_Info(a, false));
			Add("ChannelList", Keys.L, (a, p) => osd() != null && osd().Actions_ShowChanneList(a));
			Add("Menu", Keys.M, (a, p) => osd() != null && osd().Actions_ShowMainDialog(a));
			Add("Volume", Keys.V, (a, p) => osd() != null && osd().Actions_ShowVolume(a));
			Add("TimeShift", Keys.S, (a, p) => osd() != null && osd().Actions_ShowTimeShift(a));
			Add("Equalizer", Keys.Q, (a, p) => osd() != null && osd().Actions_ShowEqualizerPanel(a));
			Add("Teletext", Keys.T, (a, p) => osd() != null && osd().Actions_Teletext(a));
			Add("EPG", Keys.G, (a, p) => { osd()?.Actions_Epg(a, true); return osd() != null; });
			Add("Scheduler", Keys.H, (a, p) => { osd()?.Actions_Scheduler(a); return osd() != null; });
			Add("Zoom", Keys.Z, (a, p) => { osd()?.Actions_Zoom(a); return osd() != null; });
			Add("Options", Keys.O, (a, p) => UIApi._m != null && UIApi._m.ActionList_ShowOptionsDialog(p ?? ""));
			Add("SubtitleOnOff", Keys.U, (a, p) =>
			{
				m_bSubtitles = !m_bSubtitles;
				osd()?.Actions_EnableSubtitles(m_bSubtitles);
				UIApi._m?.ActionList_OnSubtitleChangeStatus();
				return true;
			});
			Add("Record", Keys.R, (a, p) =>
			{
				// Starts a record of the current graph, or stops the one it has; a refusal shows the
				// engine's text.
				CGraph g = UIApi._m?.ActionList_GetCurrentGraph();
				if (g == null)
					return false;
				CRecord.CRecordProcessID rec = g.IsAnyRecordingInGraph();
				if (rec != null)
					return rec.Stop();
				Channel ch = g.GetCurrentChannel();
				string file = Tools.RecordFileNameGenerator._m.Make(CMyOptions._m.m_RecordFormat, ch, null, DateTime.Now);
				string error;
				if (g.StartRecord(file, out error, DateTime.MinValue, 0) == null)
				{
					MessageBox.Show(UIApi._m.ActionList_GetDialogParent(), error, Loc.GetString("MessageBoxCaption_Error"));
					return false;
				}
				return UIApi._m.ActionList_ShowStartRecordOSD(false, ch, file);
			});
			Add("ScreenShot", Keys.None, (a, p) =>
			{
				// The current graph's picture into a file named like a record file.
				CGraph g = UIApi._m?.ActionList_GetCurrentGraph();
				CVideoWindow w = g?.GetVideoWindow();
				if (w == null)
					return false;
				Channel ch = g.GetCurrentChannel();
				string file = Path.ChangeExtension(Tools.RecordFileNameGenerator._m.Make(CMyOptions._m.m_RecordFormat, ch, null, DateTime.Now), ".bmp");
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				return w.CreateScreenShot(file, 100) && UIApi._m.ActionList_ShowStartRecordOSD(true, ch, file);
			});
			Add("Mute", Keys.VolumeMute, (a, p) =>
			{
				int volume;
				bool mute;
				AV.GetVolume(out volume, out mute);
				AV.SetVolume2(volume, !mute);
				return osd() != null && osd().Actions_ShowVolume(a);
			});
			Add("ChannelUp", Keys.PageUp, (a, p) => NextChannel(COSDManager.EKeys.ChannelUp, 1));
			Add("ChannelDown", Keys.PageDown, (a, p) => NextChannel(COSDManager.EKeys.ChannelDown, -1));
			Add("3D", Keys.D, (a, p) =>
			{
				CVideoWindow w = UIApi._m?.ActionList_GetCurrentGraph()?.GetVideoWindow();
				return w != null && w.Set3DFormat(w.Get3DFormat() == E3DFormat.None ? E3DFormat.SBS_HalfWidth : E3DFormat.None);
			});
		}

		/// <summary>
		/// The channel step of the current list from the channel playing; while a popup or panel
		/// wants the key, it gets it as a remote-control key.
		/// </summary>
		static bool NextChannel(COSDManager.EKeys rc, int step)
		{
			IOSDManager osd = UIApi.m_pOsdManager;
			if (osd != null && osd.Actions_IsNeedThisKey(rc))
				return osd.Actions_SendRcKey(rc);
			ChList.ChannelTree tree = ChList.ChannelList._m.GetCurrentTree();
			List<Channel> list = tree == null ? new List<Channel>() : new List<Channel>(tree.GetChannels());
			if (list.Count == 0 || UIApi._m == null)
				return false;
			Channel cur = Engine.GetCurrentChannel();
			int i = cur == null ? -1 : list.FindIndex(c => c.m_ID.Equals(cur.m_ID));
			i = i < 0 ? 0 : (i + step + list.Count) % list.Count;
			return UIApi._m.ActionList_SetChannel(new UIApi.CSetChannelParams(list[i].m_ID)).IsGood();
		}

		void Add(string name, Keys key, Func<CAction, string, bool> action)
		{
			m_Actions[name] = new CAction(name, key, "", action);
		}

		/// <summary>
		/// Runs the commands that came on a command line before the UI was ready.
		/// </summary>
		public void Enable()
		{
			m_bEnabled = true;
			foreach (string cmd in m_Pending.ToArray())
				ExecCmdLine(cmd);
			m_Pending.Clear();
		}

		/// <summary>
		/// Runs "Name" or "Name parameter"; gives 1 when a command ran and did its job, else 0.
		/// </summary>
		public int ExecCmdLine(string cmdLine)
		{
			string line = (cmdLine ?? "").Trim();
			int space = line.IndexOf(' ');
			CAction act = FindByAlias(space < 0 ? line : line.Substring(0, space));
			if (act == null)
				return 0;
			return act.Execute(space < 0 ? null : line.Substring(space + 1).Trim()) ? 1 : 0;
		}

		/// <summary>
		/// A program command line: after the program's own path, every argument written /Name or
		/// -Name is a command. Until the UI is shown (Enable) they wait.
		/// </summary>
		public void ExecuteCommandLine(string commandLine, bool fromOtherInstance)
		{
			string line = (commandLine ?? "").Trim();
			int end = line.StartsWith("\"") ? line.IndexOf('"', 1) : line.IndexOf(' ');
			line = end < 0 ? "" : line.Substring(end + 1);
			foreach (string arg in line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (arg.Length < 2 || (arg[0] != '/' && arg[0] != '-'))
					continue;
				if (m_bEnabled)
					ExecCmdLine(arg.Substring(1));
				else
					m_Pending.Add(arg.Substring(1));
			}
		}

		public CAction FindByAlias(string name)
		{
			CAction act;
			return name != null && m_Actions.TryGetValue(name, out act) ? act : null;
		}

		public void IncreaseChannelCounter(Channel ch)
		{
			int n;
			m_ChannelCounters.TryGetValue(ch.m_ID, out n);
			m_ChannelCounters[ch.m_ID] = n + 1;
		}

		/// <summary>
		/// A key from the keyboard: a command bound to it runs; otherwise it goes to the UI's popups
		/// as a remote-control key. Escape that nothing takes goes back, a digit opens the number
		/// entry.
		/// </summary>
		public void SendKey(Keys key, out bool handled)
		{
			handled = false;
			foreach (CAction act in m_Actions.Values)
				if (act.m_Key != Keys.None && act.m_Key == key)
				{
					handled = act.Execute(null);
					return;
				}
			IOSDManager osd = UIApi.m_pOsdManager;
			COSDManager.EKeys rc;
			if (osd == null || !ToRcKey(key, out rc))
				return;
			handled = osd.Actions_SendRcKey(rc);
			if (!handled && rc == COSDManager.EKeys.CANCEL)
			{
				osd.Actions_Cancel();
				handled = true;
			}
			else if (!handled && rc >= COSDManager.EKeys.Zero && rc <= COSDManager.EKeys.Nine)
			{
				osd.Actions_ShowGlobalNumberMode(rc);
				handled = true;
			}
		}

		static bool ToRcKey(Keys key, out COSDManager.EKeys rc)
		{
			if (key >= Keys.D0 && key <= Keys.D9)
				key = key - Keys.D0 + Keys.NumPad0;
			if (key >= Keys.NumPad0 && key <= Keys.NumPad9)
			{
				rc = (COSDManager.EKeys)(key - Keys.NumPad0);
				return true;
			}
			return m_RcKeys.TryGetValue(key, out rc);
		}

		/// <summary>
		/// A key the engine reports from a remote control, by its WinForms key name.
		/// </summary>
		public bool RemoteControlKey(string keyName)
		{
			Keys key;
			bool handled = false;
			if (Enum.TryParse(keyName, true, out key))
				SendKey(key, out handled);
			return handled;
		}

		bool IActionListInfo.SendRemoteControlKey(string keys)
		{
			return RemoteControlKey(keys);
		}

		int IActionListInfo.ExecCmdLine(string cmd)
		{
			return ExecCmdLine(cmd);
		}

		/// <summary>
		/// The command a scheduler step runs, and its caption; a scheduler command has no entry of
		/// its own in this list.
		/// </summary>
		public string Sch_GetActionByCommand(Enum command, Enum mode)
		{
			return command.ToString();
		}

		public string Sch_GetCaptionOfCommand(Enum command, Enum mode)
		{
			string m = mode.ToString();
			return m == "NoChange" || m == "Normal" ? command.ToString() : command + " (" + m + ")";
		}

		public void SetLetterBox(CGraph graph, ELetterBox letterBox)
		{
			graph?.GetVideoWindow()?.SetLetterBox(letterBox);
		}

		public void SetVideoWindowRatio(CGraph graph, ERatio ratio)
		{
			graph?.GetVideoWindow()?.SetRatio(ratio);
		}
	}

	/// <summary>
	/// The sleep timer: after m_MinDelay it asks the UI to show the exit confirmation, whose
	/// countdown then runs the command (Exit).
	/// </summary>
	public class CSleepTimer
	{
		public TimeSpan m_MinDelay = TimeSpan.FromMinutes(90);
		public string CommandCaption = "Exit";
		bool m_bActive, m_bAsked;
		DateTime m_Start;

		public bool Active
		{
			get { return m_bActive; }
			set { m_bActive = value; m_bAsked = false; m_Start = DateTime.Now; }
		}

		/// <summary>
		/// The confirmation's countdown; only the confirmation on screen asks for it, so from then
		/// on the timer has asked.
		/// </summary>
		public double GetDelayBeforeDoOperationInSeconds()
		{
			m_bAsked = true;
			return 30;
		}

		/// <summary>
		/// Asks the UI for the confirmation on every tick until it is shown; the UI skips it while
		/// a WinForms dialog is open or another screen than TV is shown.
		/// </summary>
		public void OnTimer()
		{
			if (!m_bActive || m_bAsked || DateTime.Now - m_Start < m_MinDelay || UIApi.m_pOsdManager == null)
				return;
			bool skip;
			UIApi.m_pOsdManager.Actions_ExitConfirmation(true, null, out skip);
		}

		public void DoSleepEventAfterMsg()
		{
			m_bActive = false;
			CActionList._m.ExecCmdLine(CommandCaption);
		}
	}
}
