/*
 * Sets up the WPF application at startup and tears the engine down at exit. OnStartup runs in
 * order: logging, a single-instance check, saved state, default language and fonts, the culture
 * from the ini file, a recording-service check, then engine preinitialization. The result of
 * preinitialization is stored in a field that OnExit reads to decide whether the engine must be
 * stopped. Two ApplySkin overloads swap the skin, loaded from a file path or a component URI, into
 * the merged resource dictionaries. A static helper scans the command line for an autodetect
 * switch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;
using CommonCPC;
using CommonWin32;
using CommonWin32.ProgService;
using NoPCLImp;
using ProgDvbCommon;
using ProgDvbNet;
using ZenveMex.Common;
using ProvidersEngine.Scheduler;
using Win.Scheduler;
using Tools;
using StartupLog = Tools.StartupLog;
using Application = System.Windows.Application;

namespace ZenveMex
{
	/// <summary>
	///   Interaction logic for App.xaml
	/// </summary>
	public partial class App
	{
		/// <summary>
		/// Set only when EnginePreinitialization succeeds; OnExit stops the engine only while this
		/// is true.
		/// </summary>
		private bool _isEnginePreinitialized;

		public void ApplySkin(string path)
		{
			// The stream is not closed here because LoadAsync may still be reading from it after
			// the call returns; it is closed once the load completes.
			var fs = new FileStream(path, FileMode.Open);
			var xamlReader = new XamlReader();
			xamlReader.LoadCompleted += (s, e) => fs.Dispose();
			var skinDictionary = (ResourceDictionary)xamlReader.LoadAsync(fs);
			var dictionaries = Resources.MergedDictionaries;
			// Removes every merged dictionary except index 0, so only the newest skin sits on top
			// of the first one. With a count of 3, indices 2 and 1 are removed and index 0 stays.
			for (int i = dictionaries.Count - 1; i > 0; i--)
				dictionaries.RemoveAt(i);
			// The dictionary comes from LoadAsync, so its content may still be loading when it is
			// added.
			dictionaries.Add(skinDictionary);
		}


		public void ApplySkin(Uri skinDictionaryUri)
		{
			var skinDictionary = LoadComponent(skinDictionaryUri) as ResourceDictionary;
			var dictionaries = Resources.MergedDictionaries;
			for (int i = dictionaries.Count - 1; i > 0; i--)
				dictionaries.RemoveAt(i);
			dictionaries.Add(skinDictionary);
		}

		protected override void OnStartup(StartupEventArgs e)
		{
			// Runs before anything else in startup, ahead of log setup.
			NoPCLImp.NoPLCImpementation.Init(null);

            ProgDvbCommon.LogsManager.Init(ProgDvbNet.MyDebug.GetLogsDirectory(), ProgDvbNet.MyDebug.IsLogsEnabled());
            StartupLog.Start();
            StartupLog.stWriteLine("App.OnStartup");

			System.Windows.Forms.Application.EnableVisualStyles();
			System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
			base.OnStartup(e);

			// When this returns false, the command line is handed to the other instance and this
			// process shuts down before any state or engine work.
			if (!CommandLineSender.TryOnStartApp())
			{
				CommandLineSender.SendCommandLineToSecondInstance(Environment.CommandLine);
				Shutdown();
				return;
			}

			StateManager.LoadState();


			string defaultFontFamily = "Calibri";
			// 10 points × 96 / 72 = 13.33 device-independent units.
			double defaultFontSize = 13.333333333333332; // 10 points

			// Overriding metadata on the base types sets app-wide defaults; it must happen before
			// any element of these types is created.
			FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag)));

			TextElement.FontFamilyProperty.OverrideMetadata(typeof(TextElement), new FrameworkPropertyMetadata(new System.Windows.Media.FontFamily(defaultFontFamily)));
			TextElement.FontSizeProperty.OverrideMetadata(typeof(TextElement), new FrameworkPropertyMetadata(defaultFontSize));
			System.Windows.Controls.TextBlock.FontFamilyProperty.OverrideMetadata(typeof(System.Windows.Controls.TextBlock), new FrameworkPropertyMetadata(new System.Windows.Media.FontFamily(defaultFontFamily)));
			System.Windows.Controls.TextBlock.FontSizeProperty.OverrideMetadata(typeof(System.Windows.Controls.TextBlock), new FrameworkPropertyMetadata(defaultFontSize));

			StartupLog.stWriteLine("App.Localization");
			String culture = ((String)ProgDvbNet.CMyOptions.ProgDVB_Ini.ReadString("Localization", "CultureInfo", ""));
			// Stores the region before the thread culture is replaced below.
			ProgDvbNet.GlobalResources.m_OrigenalRegion = System.Globalization.RegionInfo.CurrentRegion;
			try
			{
				System.Globalization.CultureInfo targetCulture = new System.Globalization.CultureInfo(culture);
				System.Threading.Thread.CurrentThread.CurrentCulture = targetCulture;
				System.Threading.Thread.CurrentThread.CurrentUICulture = targetCulture;
			}
			catch
			{
				// A culture name that cannot be built is cleared, so the next start does not fail
				// on it again.
				ProgDvbNet.CMyOptions.ProgDVB_Ini.WriteString("Localization", "CultureInfo", "");
			}
			ProgDvbNet.Loc.Init(System.Reflection.Assembly.GetAssembly(ProgDvbNet.MainCDManager._m.GetType()));
			ProgDvbNet.MainCDManager._m.PreinitCPC();

			StartupLog.stWriteLine("App.Check service");

			List<CRecordServiceStatus> daemonAction = new List<CRecordServiceStatus>();
			// A positive result means service actions are pending; cancelling the dialog returns
			// early, so the engine is never preinitialized and OnExit skips the stop.
			if (CommonWin32.ProgService.ProgSchedulerWrapper.TakeControl(false, daemonAction, TimeSpan.FromMilliseconds(1000) , SchedulerProcessor.g_Log)
			        > 0)
			{
				if (new ProgDvbNet.ProgServiceStatusForm(daemonAction).ShowDialog() != System.Windows.Forms.DialogResult.OK)
					return;
			}


			if (ProgDvbNet.CMyOptions.ProgDVB_Ini.ReadBool("Options", "ExitCheckEnabled", true))
			{
				int exitCheck = ProgDvbNet.CMyOptions.ProgDVB_Ini.ReadInt("Options", "ExitCheck", -1);
				// ExitCheck is reset to 0 on every start while the check is enabled.
				ProgDvbNet.CMyOptions.ProgDVB_Ini.WriteInt("Options", "ExitCheck", 0);
			}

			StartupLog.stWriteLine("App.EnginePreinitialization");
			ProgDvbNet.CMyOptions._m.m_bProgTvMode = true;
			_isEnginePreinitialized = ProgDvbNet.MainCDManager._m.EnginePreinitialization(false, false);
			StartupLog.stWriteLine("App.CheckAPI");
		}

		protected override void OnExit(ExitEventArgs e)
		{
			base.OnExit(e);
			if (!_isEnginePreinitialized)
				return;

			UILog.Log("before MainCDManager._m.Stop");
			// Async processes are stopped before the engine itself.
			ProgDvbNet.MainCDManager._m.StopAsyncProcesses();
			ProgDvbNet.MainCDManager._m.Stop();
			UILog.Log("After MainCDManager._m.Stop");
			// Cleared so a repeated exit does not stop the engine twice.
			_isEnginePreinitialized = false;
		}

		static bool IsAutoDetectRun()
		{
			// Matches "/autodetect" or "-autodetect" in any letter case; "-AutoDetect" becomes
			// "autodetect" after the prefix is dropped. Empty arguments are skipped.
			foreach (string arg in Environment.GetCommandLineArgs())
			{
				if (arg.Length > 0)
				{
					if (arg[0] == '/' || arg[0] == '-')
					{
						if (arg.Substring(1).ToLower().CompareTo("autodetect") == 0)
						{
							return true;
						}
					}
				}
			}
			return false;
		}


		private void Application_Deactivated(object sender, EventArgs e)
		{
			var mainWindow = MainWindow;
		}

		private void Application_Activated(object sender, EventArgs e)
		{
			var mainWindow = MainWindow;
		}
	}
}
