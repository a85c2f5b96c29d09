// Stand-ins for the platform's common helpers: the program version, the log, the audio and
// subtitle streams of a channel, channel lookup by name, the teletext code page of a channel and
// the dish-tree check.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BaseTypes;
using ProgDvbEngine;
using ProgDvbNet;

namespace ProgDvbCommon
{
	public static class AppVersion
	{
		static Assembly m_Assembly;

		public static void Init(Assembly assembly)
		{
			m_Assembly = assembly;
		}

		public static string Get()
		{
			return (m_Assembly ?? Assembly.GetExecutingAssembly()).GetName().Version.ToString();
		}
	}

	/// <summary>
	/// The program log: a file in the logs folder, written only when logs are enabled.
	/// </summary>
	public static class LogsManager
	{
		internal static string m_FileName;

		public static void Init(string directory, bool enabled)
		{
			m_FileName = enabled ? Path.Combine(directory, "ZenveMex.log") : null;
			if (enabled)
				Directory.CreateDirectory(directory);
		}
	}

	public static class UILog
	{
		static readonly object m_Lock = new object();

		public static void Log(string line)
		{
			if (LogsManager.m_FileName == null)
				return;
			lock (m_Lock)
				File.AppendAllText(LogsManager.m_FileName, DateTime.Now.ToString("HH:mm:ss.fff ") + line + Environment.NewLine);
		}
	}

	public static class AudioTypes
	{
		/// <summary>
		/// The channel's audio streams, or its subtitle streams; currentIndex is the one chosen
		/// last of its type (ActionFunctions.SetCurrentStream), else the first audio or no subtitle (-1).
		/// </summary>
		public static List<StreamItem> GetAllAudioStreamsOfChannel(Channel ch, SubChannelsUrlCollection subChannels, out int currentIndex, bool subtitles, bool withTeletext)
		{
			List<StreamItem> list = new List<StreamItem>();
			if (ch != null)
				foreach (LngStream s in ch.m_LngStreams)
					if (s.m_StreamType == (subtitles ? EStreamTypes.Subtitles : EStreamTypes.Audio) || (withTeletext && s.m_StreamType == EStreamTypes.Teletext))
						list.Add(new StreamItem { Text = string.IsNullOrEmpty(s.m_Language) ? s.m_StreamType + " " + (list.Count + 1) : s.m_Language, LngStream = s });
			LngStream chosen;
			currentIndex = list.FindIndex(s => ActionFunctions.m_CurrentStreams.TryGetValue(s.LngStream.m_StreamType, out chosen) && s.LngStream.m_Pid == chosen.m_Pid);
			if (currentIndex < 0 && !subtitles && list.Count > 0)
				currentIndex = 0;
			return list;
		}
	}

	public static class Functions
	{
		/// <summary>
		/// Finds a channel of the lists by its caption, letter case aside.
		/// </summary>
		public static bool GetChannelByName(string name, out ChannelID id)
		{
			Channel ch = ChList.ChannelList._m.GetTreesList().SelectMany(t => t.GetChannels())
				.FirstOrDefault(c => string.Equals(c.m_Caption.Trim(), (name ?? "").Trim(), StringComparison.OrdinalIgnoreCase));
			id = ch == null ? default(ChannelID) : ch.m_ID;
			return ch != null;
		}
	}

	/// <summary>
	/// The teletext code page chosen for each channel; the engine's own guess until one is chosen.
	/// </summary>
	public static class TeletextFunctions
	{
		static readonly Dictionary<ChannelID, Teletext.ECodePage> m_CodePages = new Dictionary<ChannelID, Teletext.ECodePage>();

		public static Teletext.ECodePage GetCodePageByChannel(Channel ch)
		{
			Teletext.ECodePage cp;
			return ch != null && m_CodePages.TryGetValue(ch.m_ID, out cp) ? cp : (Teletext.ECodePage)Teletext.GetPsevdoCodepage();
		}

		public static void SetCodePageByChannel(Channel ch, Teletext.ECodePage codePage)
		{
			if (ch != null)
				m_CodePages[ch.m_ID] = codePage;
		}
	}

	/// <summary>
	/// Compares the dish trees of the TV sources after a source changed: there is one source
	/// tree only, so there is nothing to compare.
	/// </summary>
	public class DiseqTreeComparer
	{
		public void Check(ProgDvbNet.TvSources.NetDiseqTreeComparerDialogs dialogs, object param)
		{
		}
	}
}

namespace ProgDvbCommon.MultiChannel
{
	public enum EPipToggleMode
	{
		Simple,
		Next,
		Swap,
		Toogle,
		CloseCurrent,
		CloseAll,
	}

	/// <summary>
	/// Parental control of channels: the UI's password dialog is asked before a locked channel
	/// opens. The lists hold no locks, so every channel may open.
	/// </summary>
	public class ParentControlBC
	{
		public delegate void AfterShowAskPasswordDialog();
		public delegate void AskPasswordProc(ChannelID id, object tag, AfterShowAskPasswordDialog proc);

		public static readonly ParentControlBC _m = new ParentControlBC();

		EPG.Data.EpgDataStorage m_Storage;
		AskPasswordProc m_AskPassword;
		CGraphDescriptionList m_PlaybackChannels;
		ChannelID? m_Allowed;

		public void Init(EPG.Data.EpgDataStorage storage, AskPasswordProc askPassword)
		{
			m_Storage = storage;
			m_AskPassword = askPassword;
		}

		/// <summary>
		/// A channel whose running guide event is rated for the age limit kept in the INI file
		/// ([ParentControl] Age; 0, the default, turns the check off) or above asks for the
		/// password first: the request goes to the dialog, which sets the channel again once the
		/// password is right, and that channel then plays without asking until another is chosen.
		/// </summary>
		public bool PCCheckChannel(ChannelID id, ProgDvbNet.UIApi.CSetChannelParams param)
		{
			int age = CMyOptions.ProgDVB_Ini.ReadInt("ParentControl", "Age", 0);
			if (age <= 0 || m_AskPassword == null || id.Equals(m_Allowed))
				return true;
			m_Allowed = null;
			EPG.Data.EpgChannel ch = m_Storage == null ? null : m_Storage.FindGlobal(id);
			DateTime now = DateTime.UtcNow;
			if (ch == null || !ch.Events.Exists(e => e.UtcTime <= now && now < e.UtcEndTime && e.ParentalRating >= age))
				return true;
			m_AskPassword(id, param, () => m_Allowed = id);
			return false;
		}

		public void UpdatePlaybackChannelsList(CGraphDescriptionList list)
		{
			m_PlaybackChannels = list;
		}
	}
}
