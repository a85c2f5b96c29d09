using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using BaseTypes;
using ProgDvbEngine;
using Xunit;

namespace ZenveMex.Tests
{
	// The joins the UI's screens call, through 002's public classes against the native stand-in.
	// In the start's collection: the file-node test reads the channel file at the platform's start.
	[Collection("Start")]
	public class UiJoinTests : OwnAppData, IClassFixture<StartedEngine>
	{
		public UiJoinTests(StartedEngine e) { Assert.True(e.Started); }

		static Channel NewChannel(string caption, int sid) => new Channel { m_Caption = caption, m_SID = sid, m_ID = new ChannelID { m_SID = sid } };

		// The mosaic screen asks for a picture of each channel of its list, in as many requests as
		// the list needs; each answer names the channel, a playing channel's picture can be had and
		// another's not.
		[Fact]
		public void MosaicRequest_AnswersEachChannel()
		{
			Channel playing = NewChannel("Mosaic playing", 41);
			Engine.SetChannel(playing, null, ESetChildChannelMode.Normal);
			var ids = new List<ChannelID> { playing.m_ID };
			for (int i = 0; i < 70; i++)
				ids.Add(new ChannelID { m_SID = 100 + i });
			var answers = new List<(Mosaic.EResult result, ChannelID id, bool image)>();
			Engine.OnMosaicImageReceive = (r, id, bmp) => answers.Add((r, id, bmp != null));
			try
			{
				Assert.True(Engine.RequestMosaicImages(ids));
				Assert.Equal(ids.ConvertAll(id => id.m_SID), answers.ConvertAll(a => a.id.m_SID));
				Assert.Equal(0, answers[0].id.CompareIDes(playing.m_ID));
				Assert.Equal(Mosaic.EResult.OK, answers[0].result);
				Assert.Equal(0, answers[1].id.CompareIDes(ids[1]));
				Assert.Equal(Mosaic.EResult.Impossible, answers[1].result);
				Assert.False(answers[0].image);
			}
			finally { Engine.OnMosaicImageReceive = null; }
		}

		// The channel status the status bar reads: traffic while the graph plays a channel.
		[Fact]
		public void ChannelStatus_FollowsTheGraphsChannel()
		{
			CGraph graph = Engine.SetChannel(NewChannel("Status", 43), null, ESetChildChannelMode.Normal);
			CGraph.CMediaChannelStatus st = graph.GetChannelStatus();
			Assert.True(st.m_bTrafficPressent);
			Assert.False(st.m_bCrypted);
			Assert.False(st.m_bNoKey);
			Engine.SetChannel(null, null, ESetChildChannelMode.Normal);
			Assert.False(graph.GetChannelStatus().m_bTrafficPressent);
		}

		// The TV screen's video panel makes the graph's window in its host and moves it with the panel;
		// Take snapshot writes the window's picture at its size, and nothing while the graph plays nothing.
		[Fact]
		public void VideoWindow_IsMadeInItsHostAndMoved()
		{
			CGraph graph = Engine.SetChannel(NewChannel("Window", 44), null, ESetChildChannelMode.Normal);
			object tag = new object();
			CVideoWindow window = CVideoWindow.Create(graph, new IntPtr(0x1234), new Rectangle(0, 0, 640, 360), tag);
			Assert.NotNull(window);
			Assert.True(graph.IsVideoWindowPressent());
			Assert.Same(tag, graph.GetTag());
			Assert.True(graph.Video_MoveWindow(10, 20, 320, 180, false));
			string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".bmp");
			Assert.True(window.CreateScreenShot(file, 100));
			Assert.Equal(54 + 320 * 3 * 180, new FileInfo(file).Length);
			File.Delete(file);
			Engine.SetChannel(null, null, ESetChildChannelMode.Normal);
			Assert.False(window.CreateScreenShot(file, 100));
			Assert.False(File.Exists(file));
			Assert.Null(CVideoWindow.Create(CGraph.GetInvalid(), IntPtr.Zero, Rectangle.Empty, null));
		}

		// The sync-record menu item sets the mode and shows it as the engine reports it.
		[Fact]
		public void SyncRecording_IsSetAndReadBack()
		{
			AV.SetSyncRecordMode(true);
			Assert.True(AV.IsSyncRecording());
			AV.SetSyncRecordMode(false);
			Assert.False(AV.IsSyncRecording());
		}

		// A file line of the channel list is a file node; it plays through the engine, which reports
		// the graph as a file as it starts and the file's end at NavToEnd; a channel set afterwards
		// ends it. A node with no path plays nothing.
		[Fact]
		public void FileNode_PlaysThroughTheEngineUntilItsEndOrAChannel()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(ChList.ChannelList.FileName()));
			File.WriteAllLines(ChList.ChannelList.FileName(), new[] { "[Clips]", "9;Holiday clip;URL;node.ts", "10;Empty;URL" });
			Assert.True(ProgDvbNet.MainCDManager._m.Start(new ProgDvbNet.MainCDManager.StartParams { ChannelList = ChList.ChannelList._m, Progress = new StartHost() }));
			List<ChList.Node> nodes = ChList.ChannelList._m.GetCurrentTree().Root.Nodes;
			Assert.Equal(new[] { ChList.Node.EType.Url, ChList.Node.EType.Url }, nodes.Select(n => n.Type).ToArray());
			Assert.Equal("Holiday clip", nodes[0].Text);

			CGraph changedTo = null, finished = null;
			var type = CGraphDescription.EType.DsChannel;
			Engine.CSimpleGraphEvent changed = g => { changedTo = g; type = Array.Find(Engine.GetGraphDescriptionList().m_List, d => d.m_ID.IsSame(g)).m_Type; };
			Engine.CSimpleGraphEvent finish = g => finished = g;
			Engine.OnAfterChangeCurrentGraph += changed;
			Engine.OnFilePlaybackFinish += finish;
			try
			{
				ProgDvbNet.HybridTimeShift._m.Play(nodes[1].Url);
				Assert.Null(changedTo);
				ProgDvbNet.HybridTimeShift._m.Play(nodes[0].Url);
				Assert.Equal(CGraphDescription.EType.File, type);
				Assert.Contains(Engine.GetGraphDescriptionList().m_List, d => d.m_Caption == "node.ts");
				Assert.Equal("node.ts", ProgDvbNet.HybridTimeShift._m.GetPlaybackFileName());
				Assert.True(Playback.NavToEnd());
				Assert.True(finished.IsSame(changedTo));
			}
			finally
			{
				Engine.OnAfterChangeCurrentGraph -= changed;
				Engine.OnFilePlaybackFinish -= finish;
			}
			Engine.SetChannel(NewChannel("After file", 46), null, ESetChildChannelMode.Normal);
			Assert.False(ProgDvbNet.HybridTimeShift._m.IsFile2);
		}

		// The audio and subtitle menus: audio stream 2 chosen, then a subtitle; the audio menu still
		// marks stream 2, and the engine reports it as the channel's audio.
		[Fact]
		public void StreamChoice_AudioStaysChosenAfterASubtitle()
		{
			Channel ch = NewChannel("Streams", 45);
			ch.m_LngStreams.Add(new LngStream { m_Pid = 101, m_StreamType = EStreamTypes.Audio, m_Language = "eng" });
			ch.m_LngStreams.Add(new LngStream { m_Pid = 102, m_StreamType = EStreamTypes.Audio, m_Language = "deu" });
			ch.m_LngStreams.Add(new LngStream { m_Pid = 201, m_StreamType = EStreamTypes.Subtitles, m_Language = "eng" });
			Engine.SetChannel(ch, null, ESetChildChannelMode.Normal);
			int current;
			ProgDvbNet.ActionFunctions.SetCurrentStream(ProgDvbCommon.AudioTypes.GetAllAudioStreamsOfChannel(ch, null, out current, false, false)[1]);
			ProgDvbNet.ActionFunctions.SetCurrentStream(ProgDvbCommon.AudioTypes.GetAllAudioStreamsOfChannel(ch, null, out current, true, false)[0]);
			ProgDvbCommon.AudioTypes.GetAllAudioStreamsOfChannel(ch, null, out current, false, false);
			Assert.Equal(1, current);
			Assert.Equal(1, ch.slowGetAudioIndex());
		}
	}
}
