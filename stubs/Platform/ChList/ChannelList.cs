// Stand-in for the platform's channel lists: trees of folders and channels, holding the channels
// 002's engine hands in (Engine.OnReceiveChannelList) and giving them back to the engine and the
// UI. No channels are built in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BaseTypes;
using ProgDvbEngine;

namespace ChList.Storage
{
	public abstract class ChannelsStorage
	{
		public abstract List<ChannelTree> GetTreesList();

		public Channel FindChannel(ChannelID id)
		{
			foreach (ChannelTree t in GetTreesList())
				foreach (Channel ch in t.GetChannels())
					if (ch.m_ID.Equals(id))
						return ch;
			return null;
		}
	}
}

namespace ChList
{
	public static class ChannelsTreeFormat
	{
		public enum EChannelNumberMode
		{
			None,
			ChannelNumbers,
		}
	}

	public class NodesCollection : List<Node>
	{
	}

	public class Node
	{
		public enum EType
		{
			Root,
			Folder,
			Channel, CHANNEL = Channel, channel = Channel,
			Url,
		}

		public string Text;
		public EType Type;
		public Channel Channel;
		public string Url;
		public ChannelTree ParentChannelTree;
		public readonly NodesCollection Nodes = new NodesCollection();

		public Node(string text, Channel channel, ChannelTree tree)
		{
			Text = text;
			Channel = channel;
			ParentChannelTree = tree;
			Type = channel == null ? EType.Folder : EType.Channel;
		}
	}

	/// <summary>
	/// A channel list: a root of folders and channels; enumerating it gives every node.
	/// </summary>
	public class ChannelTree : IEnumerable<Node>
	{
		public class CParameters
		{
			public string m_FileName;
			public ChannelsTreeFormat.EChannelNumberMode m_ChannelNumberMode = ChannelsTreeFormat.EChannelNumberMode.ChannelNumbers;
		}

		public readonly CParameters m_Parameters = new CParameters();
		public readonly Node Root;

		public ChannelTree(string caption)
		{
			m_Parameters.m_FileName = caption;
			Root = new Node(caption, null, this) { Type = Node.EType.Root };
		}

		public string GetTreeCaption()
		{
			return Root.Text;
		}

		public IEnumerable<Channel> GetChannels()
		{
			return this.Where(n => n.Channel != null).Select(n => n.Channel);
		}

		static IEnumerable<Node> Flatten(NodesCollection nodes)
		{
			return nodes.SelectMany(n => new[] { n }.Concat(Flatten(n.Nodes)));
		}

		public IEnumerator<Node> GetEnumerator()
		{
			return Flatten(Root.Nodes).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public Node FindChannel(Channel ch)
		{
			return ch == null ? null : this.FirstOrDefault(n => n.Channel != null && n.Channel.m_ID.Equals(ch.m_ID));
		}
	}

	public class ChannelList : Storage.ChannelsStorage
	{
		/// <summary>
		/// The platform's channel tree view: it keeps the node the UI selects.
		/// </summary>
		public class CUiChannelTree
		{
			public Node m_SelectedNode;

			public void SelectNode(Node node)
			{
				m_SelectedNode = node;
			}
		}

		public delegate object AsyncImportChannelHandler(object param);

		public static readonly ChannelList _m = new ChannelList();

		readonly List<ChannelTree> m_Trees = new List<ChannelTree>();
		ChannelTree m_Current;
		public readonly CUiChannelTree m_UiChannelTree = new CUiChannelTree();

		/// <summary>
		/// Raised when the engine has handed in a channel list.
		/// </summary>
		public event AsyncImportChannelHandler OnAsyncImportChannel;

		ChannelList()
		{
			Engine.OnReceiveChannelList += Import;
			Engine.OnGetChannelList = type => new ArrayList(m_Trees.SelectMany(t => t.GetChannels()).ToList());
		}

		/// <summary>
		/// A list from the engine (a scan) becomes a tree of its own and the current one.
		/// </summary>
		void Import(List<Channel> channels)
		{
			ChannelTree tree = new ChannelTree("List " + (m_Trees.Count + 1));
			foreach (Channel ch in channels)
				tree.Root.Nodes.Add(new Node(ch.m_Caption, ch, tree));
			lock (m_Trees)
				m_Trees.Add(tree);
			m_Current = m_Current ?? tree;
			OnAsyncImportChannel?.Invoke(null);
		}

		public override List<ChannelTree> GetTreesList()
		{
			lock (m_Trees)
				return m_Trees.ToList();
		}

		public ChannelTree GetCurrentTree()
		{
			return m_Current;
		}

		public void SelectList(string fileName, bool refresh)
		{
			m_Current = GetTreesList().FirstOrDefault(t => t.m_Parameters.m_FileName == fileName) ?? m_Current;
		}

		/// <summary>
		/// The lists live in memory, so there is nothing to read again; the current list is kept.
		/// </summary>
		public object RefreshChannelLists(object param)
		{
			return m_Current;
		}
	}

	/// <summary>
	/// The parental control password, kept in the INI file's [ParentControl] section.
	/// </summary>
	public class CParentControl
	{
		/// <summary>
		/// Whether the password entered is the one kept; with none kept, any is.
		/// </summary>
		public bool? SetPassword(string password)
		{
			string kept = ProgDvbNet.CMyOptions.ProgDVB_Ini.ReadString("ParentControl", "Password", "");
			return kept == "" || kept == password;
		}
	}

	public static class ChListOptions
	{
		public static readonly CParentControl g_ParentControl = new CParentControl();
	}

	public static class InfoFunctions
	{
		/// <summary>
		/// The channel's device, or that of the first channel of the current list.
		/// </summary>
		public static DeviceID GetCurrentDeviceOrDeviceFromCurrentList(Channel ch)
		{
			if (ch != null)
				return ch.m_ID.m_DevID;
			ChannelTree tree = ChannelList._m.GetCurrentTree();
			Channel first = tree == null ? null : tree.GetChannels().FirstOrDefault();
			return first == null ? DeviceID.Empty() : first.m_ID.m_DevID;
		}

		/// <summary>
		/// The play list of files: none is kept.
		/// </summary>
		public static ChannelTree GetPlayList()
		{
			return null;
		}
	}

	/// <summary>
	/// The tree of recorded files; recordings are not listed by this stand-in.
	/// </summary>
	public static class RecordedTreeView
	{
		public static void CreatelistOrRefreshIfNeed()
		{
		}

		public static void RefreshRecordListState()
		{
		}
	}
}
