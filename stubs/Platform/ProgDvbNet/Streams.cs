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
		internal static readonly Dictionary<EStreamTypes, LngStream> m_CurrentStreams = new Dictionary<EStreamTypes, LngStream>();

		/// <summary>
		/// Keeps the stream chosen, one for each stream type, and switches the engine to it on the
		/// current channel.
		/// </summary>
		public static void SetCurrentStream(StreamItem item)
		{
			if (item == null)
				return;
			m_CurrentStreams[item.LngStream.m_StreamType] = item.LngStream;
			Channel ch = Engine.GetCurrentChannel();
			if (ch != null)
				AV.SetChannelSubStream(ch.m_LngStreams.FindIndex(s => s.m_Pid == item.LngStream.m_Pid), ch);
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
