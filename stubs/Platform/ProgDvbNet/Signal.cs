// Stand-ins for the platform's playback state helpers: the tuner signal state the engine reports,
// the UI's signal error dialog, the screen-sleep block, the error sound and the channel history.
using System.Collections.Generic;
using BaseTypes;
using ProgDvbEngine;

namespace ProgDvbNet
{
	public class ProgTvSignalManager
	{
		public static readonly ProgTvSignalManager _m = new ProgTvSignalManager();

		public readonly Dictionary<CGraph, string> m_PlaybackFiles = new Dictionary<CGraph, string>();
		public readonly Dictionary<CGraph, Channel> m_TvChannels = new Dictionary<CGraph, Channel>();

		/// <summary>
		/// The engine's tuner state: kept in GlobalResources; an error is shown by the UI's dialog.
		/// </summary>
		public void OnNetworkStatusChanged(DeviceID device, CSignalInfo info)
		{
			GlobalResources.m_SignalInfo = info;
			if (info != null && info.m_bErrorMessagePresent)
				SignalStatesManager._m.ShowErrorDialog?.Invoke();
		}

		public void SetPlaybackFile(CGraph graph, string fileName)
		{
			m_PlaybackFiles[graph] = fileName;
		}

		public void SetTvChannel(CGraph graph, Channel ch)
		{
			m_TvChannels[graph] = ch;
		}

		/// <summary>
		/// The state comes from the engine through OnNetworkStatusChanged; nothing is polled.
		/// </summary>
		public void UpdateSignalState()
		{
		}
	}

	public class SignalStatesManager
	{
		public static readonly SignalStatesManager _m = new SignalStatesManager();

		public System.Action ShowErrorDialog;
	}

	/// <summary>
	/// Whether the UI wants the screen kept awake; the flag is held, the system is not called.
	/// </summary>
	public static class SleepControl
	{
		public static bool bDisabledSleep;
	}

	public static class GuiSounds
	{
		public static void ErrorBeep()
		{
			System.Media.SystemSounds.Beep.Play();
		}
	}

	/// <summary>
	/// The channels opened, latest last; Back reopens an earlier one through the UI.
	/// </summary>
	public class ChannelsHistory
	{
		public static readonly ChannelsHistory _m = new ChannelsHistory();

		readonly List<ChannelID> m_History = new List<ChannelID>();

		public void OnChannelChange(ChannelID id, bool add)
		{
			if (!add)
				return;
			m_History.Remove(id);
			m_History.Add(id);
		}

		public bool IsPossibleBack()
		{
			return m_History.Count > 1;
		}

		public void Back(int steps)
		{
			if (steps < 1 || m_History.Count <= steps || UIApi._m == null)
				return;
			UIApi._m.ActionList_SetChannel(new UIApi.CSetChannelParams(m_History[m_History.Count - 1 - steps]));
		}
	}
}
