// Stand-ins for the platform's stream helpers: a channel's audio and subtitle streams as menus
// show them, the stream chosen, and the sub-channel addresses 002's engine reports.
using System.Collections.Generic;
using BaseTypes;
using ProgDvbEngine;

namespace ProgDvbNet
{
	public class StreamItem
	{
		public string Text;
		public LngStream LngStream;
	}

	public static class ActionFunctions
	{
		internal static LngStream m_CurrentStream;

		/// <summary>
		/// Keeps the stream chosen and switches the engine to it on the current channel.
		/// </summary>
		public static void SetCurrentStream(StreamItem item)
		{
			m_CurrentStream = item == null ? null : item.LngStream;
			Channel ch = Engine.GetCurrentChannel();
			if (ch != null && m_CurrentStream != null)
				AV.SetChannelSubStream(ch.m_LngStreams.FindIndex(s => s.m_Pid == m_CurrentStream.m_Pid), ch);
		}
	}

	/// <summary>
	/// The sub-channel addresses the engine reports for each graph (Engine.OnUpdateSubChannelsUrls).
	/// </summary>
	public static class SubChannelsManager
	{
		static readonly Dictionary<CGraph, SubChannelsUrlCollection> m_Urls = new Dictionary<CGraph, SubChannelsUrlCollection>();

		static SubChannelsManager()
		{
			Engine.OnUpdateSubChannelsUrls += (graph, urls) => { lock (m_Urls) m_Urls[graph] = urls; };
		}

		public static SubChannelsUrlCollection GetSubChannelUrlCollecttion(Channel ch, CGraph graph)
		{
			SubChannelsUrlCollection urls;
			lock (m_Urls)
				return graph != null && m_Urls.TryGetValue(graph, out urls) ? urls : null;
		}
	}
}
