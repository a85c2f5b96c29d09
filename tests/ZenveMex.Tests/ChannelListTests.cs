using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BaseTypes;
using ChList;
using ProgDvbEngine;
using ProgDvbNet;
using Xunit;

namespace ZenveMex.Tests
{
	// The channels to watch: the lists read at the start the main window runs, and the engine's
	// reports that the TV screen's caption waits for after a channel is set.
	// In the start's collection: it points the user's application data elsewhere.
	[Collection("Start")]
	public class ChannelListTests : OwnAppData, IClassFixture<StartedEngine>
	{
		// As MediaCenter starts the platform.
		static bool Start() => MainCDManager._m.Start(new MainCDManager.StartParams { ChannelList = ChannelList._m, Progress = new StartHost() });

		// Three channels in two lists; then, the file gone, no lists and no current one.
		[Fact]
		public void Start_ReadsTheChannelListFile()
		{
			string file = Path.Combine(m_AppData, "ZenveMex", "channels.txt");
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllLines(file, new[]
			{
				"[Favourites]", "1;News 24;TV;202;1;1;11778", "# a comment", "2;Radio One;Radio;203;1;1;11778",
				"[Sport]", "5;Sport;TV;204;1;1;11778",
			});
			Assert.True(Start());
			List<Channel> channels = ChannelList._m.GetTreesList().SelectMany(t => t.GetChannels()).ToList();
			Assert.Equal(new[] { "News 24", "Radio One", "Sport" }, channels.Select(c => c.m_Caption));
			Assert.Equal(new[] { 1, 2, 5 }, channels.Select(c => c.m_ChannelNumber));
			Assert.Equal(EChannelType.Radio, channels[1].m_ChannelType);
			Assert.Equal("Favourites", ChannelList._m.GetCurrentTree().GetTreeCaption());
			Assert.Same(channels[2], ChannelList._m.FindChannel(new ChannelID { m_SID = 204, m_TID = 1, m_NID = 1, m_Frequency = 11778 }));

			File.Delete(file);
			Assert.True(Start());
			Assert.Empty(ChannelList._m.GetTreesList());
			Assert.Null(ChannelList._m.GetCurrentTree());
		}

		// The caption hides once the picture has started: the engine reports it after the channel
		// change, and the host gets it once the call that set the channel has returned (the lock
		// stands for the main window's busy dispatcher). Each change of channel starts a picture.
		[Fact]
		public void SetChannel_ReportsThePicturesStartAfterTheChannel()
		{
			var reports = new List<string>();
			var started = new AutoResetEvent(false);
			Engine.CAfterChannelOfFileChange report = (g, ch, file, isFile) => { lock (reports) reports.Add("channel " + ch.m_Caption); };
			Engine.OnAfterChannelChange += report;
			Engine.OnAfterRenderInit = g => { lock (reports) reports.Add("picture " + Engine.GetCurrentChannel().m_Caption); started.Set(); };
			try
			{
				foreach (string caption in new[] { "First", "Second" })
				{
					lock (reports)
					{
						var ch = new Channel { m_Caption = caption, m_SID = 61, m_ChannelType = EChannelType.TV };
						Assert.True(Engine.SetChannel(ch, null, ESetChildChannelMode.Normal).IsGood());
						reports.Add("returned");
					}
					Assert.True(started.WaitOne(5000));
				}
				Assert.Equal(new[] { "channel First", "returned", "picture First", "channel Second", "returned", "picture Second" }, reports);
			}
			finally
			{
				Engine.OnAfterChannelChange -= report;
				Engine.OnAfterRenderInit = null;
			}
		}
	}
}
