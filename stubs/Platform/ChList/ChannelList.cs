// Stand-in for the platform's channel lists: the user's saved lists, read from the channel-list
// file (see ChannelList.FileName), with the channels 002's engine hands in
// (Engine.OnReceiveChannelList) added to it; given back to the engine and the UI. No channels are
// built in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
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
		/// The channel-list file: channels.txt beside the INI file in the user's application data.
		/// </summary>
		public static string FileName()
		{
			return Path.Combine(ProgDvbNet.CMyOptions.GetApplicationDataPath(), "channels.txt");
		}

		/// <summary>
		/// A list from the engine (a scan) is added to the file as a list of its own, then the lists
		/// are read again.
		/// </summary>
		void Import(List<Channel> channels)
		{
			var lines = new List<string> { "[List " + (GetTreesList().Count + 1) + "]" };
			foreach (Channel ch in channels)
				lines.Add(string.Join(";", ch.m_ChannelNumber, ch.m_Caption, ch.m_ChannelType, ch.m_ID.m_SID, ch.m_ID.m_TID, ch.m_ID.m_NID,
					ch.m_Frequency, (int)ch.m_ID.m_DevID.m_Type, ch.m_ID.m_DevID.m_DllID, ch.m_ID.m_DevID.m_SubID));
			Directory.CreateDirectory(Path.GetDirectoryName(FileName()));
			File.AppendAllLines(FileName(), lines, Encoding.UTF8);
			RefreshChannelLists(null);
			OnAsyncImportChannel?.Invoke(null);
		}

		/// <summary>
		/// One channel line: number;caption;type;SID;TID;NID;frequency;tuner type;device;sub device.
		/// A field left out is 0 (the type: TV).
		/// </summary>
		static Channel ReadChannel(string line)
		{
			string[] f = line.Split(';');
			Func<int, string> field = i => i < f.Length ? f[i].Trim() : "";
			Func<int, int> number = i => { int v; return int.TryParse(field(i), out v) ? v : 0; };
			EChannelType type;
			var ch = new Channel
			{
				m_ChannelNumber = number(0), m_Caption = field(1), m_SID = number(3), m_TID = number(4), m_NID = number(5),
				m_Frequency = number(6), m_TunerType = (ETunerTypes)number(7),
				m_ChannelType = Enum.TryParse(field(2), true, out type) ? type : EChannelType.TV,
			};
			ulong device;
			uint sub;
			ch.m_ID.m_DevID = new DeviceID { m_Type = ch.m_TunerType, m_DllID = ulong.TryParse(field(8), out device) ? device : 0, m_SubID = uint.TryParse(field(9), out sub) ? sub : 0 };
			ch.m_ID.SetFromChannel(ch, ch.m_TID, ch.m_NID);
			return ch;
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
		/// Reads the lists from the channel-list file: a line [name] starts a list, each other line
		/// is a channel of it, or of type URL a file to play (lines before the first [name] make a
		/// list named after the file); empty lines and lines starting with # are skipped. No file gives no lists. The current list is
		/// kept by its name, else the first one is.
		/// </summary>
		public object RefreshChannelLists(object param)
		{
			var trees = new List<ChannelTree>();
			string path = FileName();
			ChannelTree tree = null;
			foreach (string raw in File.Exists(path) ? File.ReadAllLines(path, Encoding.UTF8) : new string[0])
			{
				string line = raw.Trim();
				if (line.StartsWith("[") && line.EndsWith("]"))
					trees.Add(tree = new ChannelTree(line.Substring(1, line.Length - 2)));
				else if (line.Length > 0 && !line.StartsWith("#"))
				{
					if (tree == null)
						trees.Add(tree = new ChannelTree(Path.GetFileNameWithoutExtension(path)));
					Channel ch = ReadChannel(line);
					if (ch.m_ChannelType == EChannelType.URL) // number;caption;URL;file or address
						tree.Root.Nodes.Add(new Node(ch.m_Caption, null, tree) { Type = Node.EType.Url, Url = line.Split(';').Skip(3).FirstOrDefault()?.Trim() ?? "" });
					else
						tree.Root.Nodes.Add(new Node(ch.m_Caption, ch, tree));
				}
			}
			lock (m_Trees)
			{
				m_Trees.Clear();
				m_Trees.AddRange(trees);
			}
			m_Current = trees.FirstOrDefault(t => m_Current != null && t.m_Parameters.m_FileName == m_Current.m_Parameters.m_FileName) ?? trees.FirstOrDefault();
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
