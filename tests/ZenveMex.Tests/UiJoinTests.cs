using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using BaseTypes;
using ProgDvbEngine;
using Xunit;

namespace ZenveMex.Tests
{
	// The joins the UI's screens call, through 002's public classes against the native stand-in.
	public class UiJoinTests : IClassFixture<StartedEngine>
	{
		public UiJoinTests(StartedEngine e) { Assert.True(e.Started); }

		static Channel NewChannel(string caption, int sid) => new Channel { m_Caption = caption, m_SID = sid, m_ID = new ChannelID { m_SID = sid } };

		// The mosaic screen asks for a picture of each channel of its list; each answer names the
		// channel, a playing channel's picture can be had and another's not.
		[Fact]
		public void MosaicRequest_AnswersEachChannel()
		{
			Channel playing = NewChannel("Mosaic playing", 41), other = NewChannel("Mosaic other", 42);
			Engine.SetChannel(playing, null, ESetChildChannelMode.Normal);
			var answers = new List<(Mosaic.EResult result, ChannelID id, bool image)>();
			Engine.OnMosaicImageReceive = (r, id, bmp) => answers.Add((r, id, bmp != null));
			try
			{
				Assert.True(Engine.RequestMosaicImages(new List<ChannelID> { playing.m_ID, other.m_ID }));
				Assert.Equal(2, answers.Count);
				Assert.Equal(0, answers[0].id.CompareIDes(playing.m_ID));
				Assert.Equal(Mosaic.EResult.OK, answers[0].result);
				Assert.Equal(0, answers[1].id.CompareIDes(other.m_ID));
				Assert.Equal(Mosaic.EResult.Impossible, answers[1].result);
				Assert.False(answers[0].image);
			}
			finally { Engine.OnMosaicImageReceive = null; }
		}

		// More channels than one request holds are asked for in several requests.
		[Fact]
		public void MosaicRequest_AnswersAListLongerThanOneRequest()
		{
			var ids = new List<ChannelID>();
			for (int i = 0; i < 70; i++)
				ids.Add(new ChannelID { m_SID = 100 + i });
			var answered = new List<int>();
			Engine.OnMosaicImageReceive = (r, id, bmp) => answered.Add(id.m_SID);
			try
			{
				Assert.True(Engine.RequestMosaicImages(ids));
				Assert.Equal(ids.ConvertAll(id => id.m_SID), answered);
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

		// A file node of the channel list plays through the engine; a channel set afterwards ends it.
		[Fact]
		public void FileNode_PlaysThroughTheEngineUntilAChannelIsSet()
		{
			ProgDvbNet.HybridTimeShift._m.Play("node.ts");
			Assert.Contains(Engine.GetGraphDescriptionList().m_List, d => d.m_Caption == "node.ts");
			Assert.Equal("node.ts", ProgDvbNet.HybridTimeShift._m.GetPlaybackFileName());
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
