/*
 * Console printers are hooked onto the engine's channel, recording, volume and CI menu events
 * before anything else runs, so every event raised later is shown. The engine is then
 * preinitialized and started with a controller that runs each marshalled call at once on the
 * calling thread. One channel built from the arguments is tuned, and its graph is handed in turn
 * to the video window, playback, recording and signal calls, with a second blank graph opened and
 * closed along the way. Stop and Finalization come last.
 */
using System;
using System.IO;
using BaseTypes;
using ProgDvbEngine;

// Starts the engine and runs each public job of the engine library once, printing what came back.
// Usage: EngineExample.exe [caption] [service id] [zoom] [volume]
class Program
{
	/// <summary>
	/// Both Invoke forms and BeginInvoke call the delegate synchronously, so event output appears
	/// in line with the rest.
	/// </summary>
	class DirectSync : ISyncController
	{
		public void SyncController_BeginInvoke(Delegate method, object[] args) { method.DynamicInvoke(args); }
		public void SyncController_Invoke(Delegate method, object[] args) { method.DynamicInvoke(args); }
		public object SyncController_Invoke2(Delegate method, object[] args) { return method.DynamicInvoke(args); }
	}

	/// <summary>
	/// Remote keys are accepted and dropped; each command line is printed and answered with 0.
	/// </summary>
	class Commands : IActionListInfo
	{
		public bool SendRemoteControlKey(string keys) { return true; }
		public int ExecCmdLine(string cmd) { Console.WriteLine("  command: " + cmd); return 0; }
	}

	static void Main(string[] args)
	{
		// Missing arguments fall back to the defaults; a non-numeric SID, zoom or volume makes
		// int.Parse throw.
		string caption = args.Length > 0 ? args[0] : "Example TV";
		int sid = args.Length > 1 ? int.Parse(args[1]) : 101;
		int zoom = args.Length > 2 ? int.Parse(args[2]) : 120;
		int volume = args.Length > 3 ? int.Parse(args[3]) : 70;

		Engine.OnAfterChannelChange = (g, ch, file, isFile) => Console.WriteLine("  event: channel changed to " + (ch == null ? "none" : ch.m_Caption));
		Engine.OnRecordStatusUpdate = (g, id, action, started) => Console.WriteLine("  event: recording " + (started ? "started" : "stopped"));
		Engine.OnUpdateMuteAndVolume = (s, e) => Console.WriteLine("  event: volume or mute changed");
		CI.OnUpdateMenu = m => Console.WriteLine("  event: CI menu, " + m.m_Items.Count + " items");

		Console.WriteLine("engine preinitialization: " + Engine.Preinitialization(false, false));
		Console.WriteLine("engine start: " + Engine.Start(new DirectSync(), IntPtr.Zero) + ", started: " + Engine.IsStarted());

		var channel = new Channel { m_Caption = caption, m_SID = sid, m_ChannelNumber = 1, m_ChannelType = EChannelType.TV };
		// TID and NID of 1 are passed in the positions ReadChannel uses for them.
		channel.m_ID.SetFromChannel(channel, 1, 1);
		CGraph graph = Engine.SetChannel(channel, null, ESetChildChannelMode.Normal);
		Channel current = Engine.GetCurrentChannel();
		Console.WriteLine("current channel: " + (current == null ? "none" : current.m_Caption + ", SID " + current.m_SID));

		// The same channel opened with AddBlankGraph gives a second graph, so the counts show it
		// before and after Close.
		CGraph second = Engine.SetChannel(channel, null, ESetChildChannelMode.AddBlankGraph);
		Console.WriteLine("graphs: " + Engine.GetGraphDescriptionList().m_List.Length + "; select the second: " + second.Select() + ", close it: " + second.Close() + "; graphs now: " + Engine.GetGraphDescriptionList().m_List.Length);
		// The first graph is selected again for the calls that follow.
		graph.Select();

		var window = new CVideoWindow(graph);
		window.SetZoom2(zoom);
		window.SetRatio(ERatio.r_16x9);
		window.SetLetterBox(ELetterBox.r_4x3);
		window.Set3DFormat(E3DFormat.SBS_HalfWidth);
		// The parallax is a tenth of the zoom: with 120 it is 12.
		Console.WriteLine("video window: zoom " + window.GetZoom() + ", ratio " + window.GetRatio() + ", letterbox " + window.GetLetterBox() + ", 3D " + window.Get3DFormat() + ", parallax " + CVideoWindow.SetParallax(zoom / 10));

		AV.SetVolume2(volume, false);
		int volumeRead;
		bool mute;
		Console.WriteLine("volume: " + (AV.GetVolume(out volumeRead, out mute) ? volumeRead + ", mute " + mute : "not given"));

		Playback.Pause();
		Console.WriteLine("playback: paused " + window.IsPaused() + ", to begin " + Playback.NavToBegin() + ", to end " + Playback.NavToEnd());
		Playback.Pause();

		// Spaces become underscores: "Example TV" gives Example_TV.ts in the temp folder.
		string file = Path.Combine(Path.GetTempPath(), caption.Replace(' ', '_') + ".ts");
		string error;
		CRecord.CRecordProcessID rec = graph.StartRecord(file, out error, DateTime.MinValue, 0);
		CRecord.CRecordStatus status = rec == null ? null : rec.GetStatus();
		// rec is null when the start fails, and then the error is printed; Stop is called only
		// when rec exists, between the two IsAnyRecording checks.
		Console.WriteLine("recording: " + (status == null ? error : status.m_FileName) + ", any recording " + CRecord.IsAnyRecording() + ", stop " + (rec != null && rec.Stop()) + ", any recording now " + CRecord.IsAnyRecording());

		Console.WriteLine("CI menu open: " + CI.OpenMenu(0));
		CI.CloseMenu(0);

		// The action list is set before the line is parsed, so Commands is in place to receive it;
		// with SID 101 the line is /ch:101/Mute.
		Engine.SetActionListInfo(new Commands());
		Console.WriteLine("command line \"/ch:" + sid + "/Mute\":");
		CProgDvbCommandWindow.ParseCommandLine("/ch:" + sid + "/Mute");

		Console.WriteLine("wrapper API version: " + new CAboutEngine().GetApiVersionOfWrapper());

		CSignalInfo signal = CDeviceInfo.GetSignalState(graph);
		Console.WriteLine("device: network " + CDeviceInfo.StaticCheckAttributes(channel.m_ID.m_DevID, CDeviceInfo.EAttributes.IsNetwork) + "; signal " + (signal == null ? "none" : "level " + signal.m_LevelPercent + "%, locked " + signal.m_bSignalLocked));

		Engine.Stop();
		// IsStarted is read after Stop, and Finalization is the last engine call.
		Console.WriteLine("engine stop: started " + Engine.IsStarted() + ", finalization " + Engine.Finalization());
	}
}
