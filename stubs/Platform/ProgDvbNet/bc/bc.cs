// Stand-ins for the platform's application helpers: the display the program opens on, the skin
// file, switching to or restarting a program when this one exits, and the online TV channels.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace ProgDvbNet.bc
{
	public static class MultiDisplay
	{
		/// <summary>
		/// The display chosen in the INI file ([UI] Display, counted from 0), else the primary one.
		/// </summary>
		public static Rectangle GetCheckedProgTvDisplay()
		{
			int i = CMyOptions.ProgDVB_Ini.ReadInt("UI", "Display", -1);
			Screen[] all = Screen.AllScreens;
			return (i >= 0 && i < all.Length ? all[i] : Screen.PrimaryScreen).Bounds;
		}
	}

	public static class Options
	{
		public class CAppBasic
		{
			/// <summary>
			/// The skin file from the INI file ([UI] Theme); empty for the built-in skin.
			/// </summary>
			public string ThemeFileName { get { return CMyOptions.ProgDVB_Ini.ReadString("UI", "Theme", ""); } }
		}

		public static readonly CAppBasic AppBasic = new CAppBasic();
	}

	/// <summary>
	/// Keeps the program to start once this one has exited (MainCDManager.Stop starts it).
	/// </summary>
	public class MyCrashManager
	{
		public static readonly MyCrashManager _m = new MyCrashManager();

		internal static string m_StartAfterExit;

		public static void SwitchApplicationTo(string fileName)
		{
			m_StartAfterExit = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
		}

		/// <summary>
		/// Exits and starts this program again.
		/// </summary>
		public void CallNormalRestart()
		{
			m_StartAfterExit = Process.GetCurrentProcess().MainModule.FileName;
			Actions.CActionList._m.ExecCmdLine("Exit");
		}

		internal static void StartPending()
		{
			if (m_StartAfterExit != null && File.Exists(m_StartAfterExit))
				Process.Start(m_StartAfterExit);
			m_StartAfterExit = null;
		}
	}

	/// <summary>
	/// Channels of online TV services, with their descriptions; it holds the ones it is given.
	/// </summary>
	public class OnlineTV
	{
		public class COnlineTvChannel
		{
			public BaseTypes.ChannelID m_ID;
			public string m_Description = "";
		}

		public static readonly OnlineTV _m = new OnlineTV();

		public readonly List<COnlineTvChannel> m_Channels = new List<COnlineTvChannel>();

		public COnlineTvChannel GetOnlineChannel(BaseTypes.ChannelID id, object provider)
		{
			return m_Channels.Find(c => c.m_ID.Equals(id));
		}
	}
}
