// Stand-in for the platform's single-copy guard: the first copy of the program listens on a
// named pipe of this user; a later copy finds the pipe, hands its command line over it and is
// told a copy runs. The first copy gives what it receives to the action list on the UI's thread.
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using ProgDvbNet;
using ProgDvbNet.Actions;

namespace CommonCPC
{
	public static class CommandLineSender
	{
		static readonly string m_PipeName = "ZenveMex-" + Environment.UserName;
		static volatile bool m_bListening;

		/// <summary>
		/// True for the first copy, which then listens; false when a copy already runs.
		/// </summary>
		public static bool TryOnStartApp()
		{
			try
			{
				using (NamedPipeClientStream probe = new NamedPipeClientStream(".", m_PipeName, PipeDirection.Out))
					probe.Connect(200);
				return false;
			}
			catch (TimeoutException) { }
			catch (IOException) { }
			m_bListening = true;
			new Thread(Listen) { IsBackground = true, Name = "CommandLineSender" }.Start();
			return true;
		}

		public static void SendCommandLineToSecondInstance(string commandLine)
		{
			try
			{
				using (NamedPipeClientStream pipe = new NamedPipeClientStream(".", m_PipeName, PipeDirection.Out))
				{
					pipe.Connect(3000);
					using (StreamWriter w = new StreamWriter(pipe))
						w.WriteLine(commandLine);
				}
			}
			catch (Exception e)
			{
				ProgDvbCommon.UILog.Log("CommandLineSender: " + e.Message);
			}
		}

		internal static void StopListening()
		{
			m_bListening = false;
		}

		static void Listen()
		{
			while (m_bListening)
			{
				try
				{
					using (NamedPipeServerStream pipe = new NamedPipeServerStream(m_PipeName, PipeDirection.In))
					{
						pipe.WaitForConnection();
						string line = new StreamReader(pipe).ReadLine();
						BaseTypes.ISyncController sync = UIApi._m == null ? null : UIApi._m.ActionList_GetSyncController();
						if (line != null && m_bListening && sync != null)
							sync.SyncController_BeginInvoke(new Action<string, bool>(CActionList._m.ExecuteCommandLine), new object[] { line, true });
					}
				}
				catch (Exception e)
				{
					ProgDvbCommon.UILog.Log("CommandLineSender: " + e.Message);
					Thread.Sleep(1000);
				}
			}
		}
	}
}
