// Stand-in for the platform's programme guide store: it keeps the events 002's engine reports
// (EPGStreamManager), by channel, and answers the UI's questions about them. No events are built in.
using System;
using System.Collections.Generic;
using System.Linq;
using BaseTypes;
using ProgDvbEngine;
using ProgDvbNet;

namespace EPG.Data
{
	public class EpgDataChangedEventArgs : EventArgs
	{
		public readonly ChannelID m_ChannelID;

		public EpgDataChangedEventArgs(ChannelID id)
		{
			m_ChannelID = id;
		}
	}

	/// <summary>
	/// The events of one channel, in time order.
	/// </summary>
	public class EpgChannel
	{
		public readonly Channel OrigenalChannel;
		public readonly List<EpgEvent> Events = new List<EpgEvent>();

		public EpgChannel(Channel ch)
		{
			OrigenalChannel = ch;
		}

		/// <summary>
		/// The event running at utcNow (Current; none in a gap between events) or the first or
		/// second one after it.
		/// </summary>
		public EpgEvent unsafeGetEventByOrder(EEventOrder order, DateTime utcNow)
		{
			int i = Events.FindIndex(e => e.UtcEndTime > utcNow);
			if (i < 0)
				return null;
			if (Events[i].UtcTime > utcNow)
			{
				if (order == EEventOrder.Current)
					return null;
				i--;
			}
			i += (int)order;
			return i >= 0 && i < Events.Count ? Events[i] : null;
		}
	}

	public delegate void EpgDataChangedEventHandler(EpgDataStorage storage, EpgDataChangedEventArgs e);

	public class EpgDataStorage
	{
		/// <summary>
		/// The UI's list of events for the file being played back.
		/// </summary>
		public interface ITimeshiftEpgApi
		{
			void ITimeshiftEpgApi_Clear();
			void ITimeshiftEpgApi_AddItem(DateTime time, string caption, string text);
		}

		readonly Dictionary<ChannelID, EpgChannel> m_Channels = new Dictionary<ChannelID, EpgChannel>();
		public ITimeshiftEpgApi m_TimeshiftEpgApi;
		public LanguageID MainBaseDefaultLanguage = new LanguageID(0);
		public ChannelID CurrentChannelID2;
		public UICurrentEventEx CurrentEpgEvent = new UICurrentEventEx();
		public UICurrentEventEx NextEpgEvent = new UICurrentEventEx();
		public UICurrentEventEx NextAfterNextEpgEvent = new UICurrentEventEx();

		public event EpgDataChangedEventHandler DataChangedEvent;
		public event EpgDataChangedEventHandler ActiveTelecastChanged;

		public EpgDataStorage()
		{
			EPGStreamManager.SetCallbackFunc(OnEngineEvent);
		}

		/// <summary>
		/// The engine's thread calls this; the UI hears of the change on its own thread.
		/// </summary>
		void OnEngineEvent(EPGStreamManager.NewEpgEventParams id, EpgEvent ev)
		{
			lock (m_Channels)
			{
				EpgChannel ch = FindOrAdd(id.ChannelID);
				ch.Events.RemoveAll(e => e.UtcTime == ev.UtcTime);
				ch.Events.Add(ev);
				ch.Events.Sort((a, b) => a.UtcTime.CompareTo(b.UtcTime));
			}
			ISyncController sync = UIApi._m == null ? null : UIApi._m.ActionList_GetSyncController();
			if (sync != null)
				sync.SyncController_BeginInvoke(new Action<ChannelID>(RaiseChanged), new object[] { id.ChannelID });
		}

		void RaiseChanged(ChannelID id)
		{
			EpgDataChangedEventArgs e = new EpgDataChangedEventArgs(id);
			DataChangedEvent?.Invoke(this, e);
			if (id.Equals(CurrentChannelID2))
			{
				UpdateCurrentEvents();
				ActiveTelecastChanged?.Invoke(this, e);
			}
		}

		EpgChannel FindOrAdd(ChannelID id)
		{
			EpgChannel ch;
			if (!m_Channels.TryGetValue(id, out ch))
				m_Channels[id] = ch = new EpgChannel(ChList.ChannelList._m.FindChannel(id) ?? new Channel { m_ID = id });
			return ch;
		}

		public EpgChannel FindGlobal(ChannelID id)
		{
			lock (m_Channels)
			{
				EpgChannel ch;
				return m_Channels.TryGetValue(id, out ch) ? ch : null;
			}
		}

		public int GetTotalEventsCount()
		{
			lock (m_Channels)
				return m_Channels.Values.Sum(c => c.Events.Count);
		}

		/// <summary>
		/// The languages of the events of the channels given, with the count of events in each.
		/// </summary>
		public Dictionary<uint, int> GetLanguageList2(List<EpgChannel> channels)
		{
			Dictionary<uint, int> list = new Dictionary<uint, int>();
			lock (m_Channels)
				foreach (EpgEvent e in channels.SelectMany(c => c.Events))
				{
					uint lng = LanguageID.FromCode(e.Language).GetLanguageID();
					int n;
					list.TryGetValue(lng, out n);
					list[lng] = n + 1;
				}
			return list;
		}

		internal void SetCurrentChannel(ChannelID id)
		{
			CurrentChannelID2 = id;
			if (m_TimeshiftEpgApi != null)
				m_TimeshiftEpgApi.ITimeshiftEpgApi_Clear();
			UpdateCurrentEvents();
		}

		void UpdateCurrentEvents()
		{
			EpgChannel ch = FindGlobal(CurrentChannelID2);
			DateTime now = DateTime.UtcNow;
			CurrentEpgEvent = new UICurrentEventEx(ch == null ? null : ch.unsafeGetEventByOrder(EEventOrder.Current, now));
			NextEpgEvent = new UICurrentEventEx(ch == null ? null : ch.unsafeGetEventByOrder(EEventOrder.Next1, now));
			NextAfterNextEpgEvent = new UICurrentEventEx(ch == null ? null : ch.unsafeGetEventByOrder(EEventOrder.Next2, now));
		}
	}

	/// <summary>
	/// One event as the UI shows it, or no event (IsEmpty) with an optional fixed text.
	/// </summary>
	public class UICurrentEventEx
	{
		readonly EpgEvent m_Event;
		string m_StaticString = "";

		public UICurrentEventEx() { }

		public UICurrentEventEx(EpgEvent ev)
		{
			m_Event = ev;
		}

		public bool IsEmpty { get { return m_Event == null; } }
		public string Caption { get { return m_Event == null ? m_StaticString : m_Event.Caption; } }
		public string Descripion { get { return m_Event == null ? "" : m_Event.Description; } }
		public string TimeString { get { return m_Event == null ? "" : m_Event.UtcTime.ToLocalTime().ToShortTimeString(); } }
		public string TimeAndLongString { get { return m_Event == null ? m_StaticString : TimeString + " " + Caption; } }

		public void SetStaticString(string s)
		{
			m_StaticString = s ?? "";
		}

		public TimeSpan GetDuration()
		{
			return m_Event == null ? TimeSpan.Zero : m_Event.Duration;
		}

		public TimeSpan GetDurationLeft()
		{
			return m_Event == null ? TimeSpan.Zero : m_Event.UtcEndTime - DateTime.UtcNow;
		}

		public long GetDurationPercent()
		{
			return GetDurationPercent(m_Event);
		}

		/// <summary>
		/// How much of the event has run, 0 to 100; -1 when there is no event.
		/// </summary>
		public static long GetDurationPercent(EpgEvent ev)
		{
			if (ev == null || ev.Duration <= TimeSpan.Zero)
				return -1;
			long p = (long)((DateTime.UtcNow - ev.UtcTime).Ticks * 100 / ev.Duration.Ticks);
			return Math.Max(0, Math.Min(100, p));
		}
	}
}
