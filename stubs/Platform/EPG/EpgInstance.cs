// Stand-in for the platform's programme guide entry points: the main store, the channel the UI
// plays, the event data a recording is named after, and the language helpers on events.
using System;
using System.Collections.Generic;
using BaseTypes;
using EPG.Data;

namespace EPG
{
	public enum EEventOrder
	{
		Current = 0,
		Next1 = 1,
		Next2 = 2,
	}

	public static class EpgInstance
	{
		public static readonly EpgDataStorage MainStorage = new EpgDataStorage();

		public static void OnChannelChange(ChannelID id, ETunerTypes tunerType)
		{
			MainStorage.SetCurrentChannel(id);
		}

		/// <summary>
		/// The event running on the channel at utcTime, for the name of a recording; null when
		/// the store has none.
		/// </summary>
		public static Tools.RecordFileNameGenerator.EpgParams GetEpgItemForRecord(ChannelID id, DateTime utcTime)
		{
			EpgChannel ch = MainStorage.FindGlobal(id);
			EpgEvent ev = ch == null ? null : ch.unsafeGetEventByOrder(EEventOrder.Current, utcTime);
			return ev == null ? null : new Tools.RecordFileNameGenerator.EpgParams { m_Caption = ev.Caption };
		}
	}

	/// <summary>
	/// A language as the engine codes it: up to four characters packed in a number.
	/// </summary>
	public struct LanguageID
	{
		readonly uint m_ID;

		public LanguageID(uint id)
		{
			m_ID = id;
		}

		public static LanguageID FromCode(string code)
		{
			uint id = 0;
			foreach (char c in (code ?? "").PadRight(4).Substring(0, 4))
				id = (id << 8) | (byte)c;
			return new LanguageID(id);
		}

		public uint GetLanguageID()
		{
			return m_ID;
		}

		public bool Compare(LanguageID other)
		{
			return m_ID == other.m_ID;
		}

		public string GetName(int form)
		{
			char[] c = { (char)(m_ID >> 24), (char)((m_ID >> 16) & 0xFF), (char)((m_ID >> 8) & 0xFF), (char)(m_ID & 0xFF) };
			return new string(c).Trim('\0', ' ');
		}
	}

	public class EpgEventText
	{
		public string Caption;
		public string Description;
	}

	/// <summary>
	/// The texts of an event in a language. An engine event holds one language, so its own texts
	/// are given back.
	/// </summary>
	public static class EpgEventLanguage
	{
		public static string GetDefaultCaption(this EpgEvent ev, LanguageID lng)
		{
			return ev.Caption;
		}

		public static string GetDefaultDescription(this EpgEvent ev, LanguageID lng)
		{
			return ev.Description;
		}

		public static EpgEventText GetDefaultEpgText(this EpgEvent ev, LanguageID lng)
		{
			return new EpgEventText { Caption = ev.Caption, Description = ev.Description };
		}
	}

	/// <summary>
	/// The UI's programme guide screen.
	/// </summary>
	public interface IMainEpgForm
	{
		ChList.ChannelTree IMainEpgForm_GetCurrentTree();
	}
}

namespace EPG.UI
{
	public interface ICreateEPGDispChannelBase<T>
	{
		T ICreateEPGDispChannelBase_Create(EpgChannel chData, string header, object param);
	}

	public class EPGChannelListHelperParams
	{
		public ChList.ChannelTree m_Tree;
	}

	/// <summary>
	/// Builds the guide's channel rows through the UI's factory.
	/// </summary>
	public class EpgChannelListHelper<T, TCollection> where TCollection : ICollection<T>
	{
		readonly ICreateEPGDispChannelBase<T> m_Factory;

		public EpgChannelListHelper(ICreateEPGDispChannelBase<T> factory, bool withEmpty)
		{
			m_Factory = factory;
		}

		/// <summary>
		/// Whether any channel of the tree has events in the store.
		/// </summary>
		public bool IsChannelPresent(EPGChannelListHelperParams prms)
		{
			if (prms == null || prms.m_Tree == null)
				return false;
			foreach (Channel ch in prms.m_Tree.GetChannels())
				if (EpgInstance.MainStorage.FindGlobal(ch.m_ID) != null)
					return true;
			return false;
		}
	}
}
