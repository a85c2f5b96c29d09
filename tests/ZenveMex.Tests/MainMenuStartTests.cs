using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using BaseTypes;
using ChList;
using ProgDvbEngine;
using ProgDvbNet;
using ProgDvbNet.Actions;
using Xunit;

namespace ZenveMex.Tests
{
	// Runs alone, after the other tests: it starts the engine again and hands the UI's side to the
	// platform.
	[CollectionDefinition("Start", DisableParallelization = true)]
	public class StartCollection { }

	/// <summary>
	/// The UI's side of the platform (IUIApi): keeps each call and answers the return type's default.
	/// </summary>
	class UiCalls : RealProxy
	{
		public readonly List<IMethodCallMessage> Calls = new List<IMethodCallMessage>();
		public UiCalls() : base(typeof(IUIApi)) { }
		public IUIApi Api => (IUIApi)GetTransparentProxy();
		public object[] Args(string method) => Calls.Single(c => c.MethodName == method).Args;

		public override IMessage Invoke(IMessage msg)
		{
			var call = (IMethodCallMessage)msg;
			Calls.Add(call);
			Type t = ((MethodInfo)call.MethodBase).ReturnType;
			return new ReturnMessage(t.IsValueType && t != typeof(void) ? Activator.CreateInstance(t) : null, null, 0, call.LogicalCallContext, call);
		}
	}

	/// <summary>
	/// The main window's side of the start.
	/// </summary>
	class StartHost : DirectSync, MainCDManager.IStartupProgress
	{
		public void IStartupProgress_AfterStep() { }
		public void IStartupProgress_RequestTvSourcesSetup(Providers.Provider prov, bool is_start_errror) { }
		public void IStartupProgress_FirstAfterEngineStart(out bool is_start_errror) { is_start_errror = false; }
	}

	// The main menu's and the start's jobs, through the platform as the UI calls it.
	[Collection("Start")]
	public class MainMenuStartTests : OwnAppData, IClassFixture<StartedEngine>
	{
		readonly UiCalls m_Ui = new UiCalls();

		public MainMenuStartTests(StartedEngine e) { Assert.True(e.Started); }

		// A channel the lists hold, handed in as the engine reports a list.
		static Channel ListedChannel(string caption, int sid, ulong device)
		{
			var ch = new Channel { m_Caption = caption, m_SID = sid, m_ChannelType = EChannelType.TV, m_TunerType = ETunerTypes.ett_Satellite };
			ch.m_ID.m_DevID = new DeviceID { m_DllID = device, m_Type = ETunerTypes.ett_Satellite };
			ch.m_ID.SetFromChannel(ch, 1, 1);
			Assert.NotNull(ChannelList._m);
			Engine.OnReceiveChannelList(new List<Channel> { ch });
			return ch;
		}

		// The channel the UI last opened is opened again at the next start, as the run's first.
		[Fact]
		public void SecondStart_ReopensTheLastChannel()
		{
			Channel ch = ListedChannel("Last", 61, 7);
			string kept = CMyOptions.ProgDVB_Ini.ReadString("LastChannel", "ID", "");
			var p = new MainCDManager.StartParams { ChannelList = ChannelList._m, Progress = new StartHost() };
			UIApi._m = m_Ui.Api;
			try
			{
				Assert.True(MainCDManager._m.Start(p));
				MainCDManager._m.SaveLastChannelID(ch);
				m_Ui.Calls.Clear();
				Assert.True(new MainCDManager().Start(p));
				var set = (UIApi.CSetChannelParams)m_Ui.Args("ActionList_SetChannel")[0];
				Assert.Equal(ch.m_ID, set.m_ChannelID);
				Assert.Equal(ESetChildChannelMode.Child, set.m_Mode);
			}
			finally
			{
				UIApi._m = null;
				CMyOptions.ProgDVB_Ini.WriteString("LastChannel", "ID", kept);
			}
		}

		// The main menu's Sleep reaches the UI's suspend.
		[Fact]
		public void StandBy_ReachesTheUisSuspend()
		{
			UIApi._m = m_Ui.Api;
			try
			{
				MainCDManager._m.InitActions();
				CActionList._m.ExecCmdLine("StandBy");
				Assert.Equal(PowerState.Suspend, m_Ui.Args("ActionList_SetSuspendState")[0]);
			}
			finally { UIApi._m = null; }
		}

		// Device options finds the provider of the current channel's device; a device no listed
		// channel has, none.
		[Fact]
		public void DeviceOptions_FindsTheProviderOfTheCurrentChannelsDevice()
		{
			Channel ch = ListedChannel("Device", 62, 8);
			Assert.False(Engine.SetChannel(ch, null, ESetChildChannelMode.Normal).IsInvalid());
			DeviceID dev = InfoFunctions.GetCurrentDeviceOrDeviceFromCurrentList(Engine.GetCurrentChannel());
			Providers.Provider prov = Providers.ProvidersManager._m.FindProviderForDeviceID(dev);
			Assert.Equal(ch.m_ID.m_DevID, prov.m_DeviceID);
			Assert.Equal(ETunerTypes.ett_Satellite, prov.GetTunerType());
			Assert.Null(Providers.ProvidersManager._m.FindProviderForDeviceID(new DeviceID { m_DllID = 999 }));
		}

		// The equalizer's Presets menu holds the INI file's presets; choosing one sets the engine's
		// bands.
		[Fact]
		public void EqualizerPresets_ComeFromTheIniAndSetTheBands()
		{
			var ini = CMyOptions.ProgDVB_Ini;
			string[] kept = { ini.ReadString("EqualizerPresets", "Preset1", ""), ini.ReadString("EqualizerPresets", "Preset2", "") };
			ini.WriteString("EqualizerPresets", "Preset1", "Rock,10,40,30,-10,-20,-10,10,30,40,40,40");
			ini.WriteString("EqualizerPresets", "Preset2", "Speech,-20,-40,-20,0,30,40,40,30,0,-20,-40");
			try
			{
				var presets = new ObservableCollection<EqualizerPreset>();
				EqualizerPreset.LoadPresets(presets, "", "", CMyOptions._m.m_APSettings);
				Assert.Equal(new[] { "Rock", "Speech" }, presets.Select(x => x.m_Name));
				CMyOptions._m.m_APSettings.SetPreset(presets[1]);
				int preAmp = 0;
				int[] bands = new int[EqualizerPreset.BandCount];
				Assert.True(AudioProcessor.Equalizer_GetBands(ref preAmp, bands));
				Assert.Equal(-20, preAmp);
				Assert.Equal(new[] { -40, -20, 0, 30, 40, 40, 30, 0, -20, -40 }, bands);
			}
			finally
			{
				ini.WriteString("EqualizerPresets", "Preset1", kept[0]);
				ini.WriteString("EqualizerPresets", "Preset2", kept[1]);
			}
		}
	}
}
