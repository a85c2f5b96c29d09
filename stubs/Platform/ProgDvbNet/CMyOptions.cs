// Stand-in for the platform's options store: the options the UI reads, loaded from and saved to
// the INI file (ProgDVB_Ini) under the user's application data folder.
using System;
using System.Drawing;
using System.IO;
using BaseTypes;
using ProgDvbEngine;
using Tools;

namespace ProgDvbNet
{
	public class CMyOptions
	{
		public enum EDisableScreenSaverMode
		{
			always = 0,
			when_TvChannelPlayBackMode = 1,
			never = 2,
			edisablescrollsavermode_Always = always,
			edisablescrollsavermode_OnTV = when_TvChannelPlayBackMode,
		}

		public class CUISettings
		{
			public int m_Scale = 100;
			public int m_VolumeStep = 5;
			public TimeSpan m_AutoHidePanelsTime = TimeSpan.FromSeconds(5);
			public bool m_bRightMenu;
			public bool m_bAnimation = true;
			public bool m_bSingleClickChannelSelect;
			public bool m_bСyclicMoving = true;
		}

		/// <summary>
		/// Audio processor settings: the equalizer's pre-amplifier and bands are the engine's
		/// (ProgDvbEngine.AudioProcessor.Equalizer_GetBands/SetBands); the automatic gain control
		/// is handed on to it (AudioProcessor.ApAgcEnable).
		/// </summary>
		public class CAPSettings
		{
			bool m_bAgcEnabled;

			public bool bAgcEnabled
			{
				get { return m_bAgcEnabled; }
				set { m_bAgcEnabled = value; AudioProcessor.ApAgcEnable(value); }
			}
			int m_PreAmp;
			readonly int[] m_Bands = new int[EqualizerPreset.BandCount];

			public int EqMasterVolume
			{
				get { Read(); return m_PreAmp; }
				set { Read(); m_PreAmp = value; Write(); }
			}

			public int GetEqBand(int band) { Read(); return m_Bands[band]; }

			public void SetEqBand(int band, int value) { Read(); m_Bands[band] = value; Write(); }

			public void SetPreset(EqualizerPreset preset)
			{
				m_PreAmp = preset.m_PreAmp;
				Array.Copy(preset.m_Band, m_Bands, m_Bands.Length);
				Write();
			}

			void Read() { AudioProcessor.Equalizer_GetBands(ref m_PreAmp, m_Bands); }

			void Write() { AudioProcessor.Equalizer_SetBands(m_PreAmp, m_Bands); }
		}

		/// <summary>
		/// A media server on the network; none is set.
		/// </summary>
		public class CMediaServer
		{
			public DeviceID ID;
		}

		public class CMultiChannelSettings
		{
			public bool m_bDualTunerEnabled;

			/// <summary>
			/// Small windows stand in a row along the bottom of the main window, a quarter of its
			/// size each.
			/// </summary>
			public Rectangle GetSmallWindowBounds(int index, int count, int width, int height)
			{
				int w = width / 4, h = height / 4;
				return new Rectangle(index * w, height - h, w, h);
			}
		}

		public static readonly NetIniFile ProgDVB_Ini = new NetIniFile(Path.Combine(GetApplicationDataPath(), "ZenveMex.ini"));
		public static readonly CMyOptions _m = new CMyOptions();

		public CUISettings UI = new CUISettings();
		public CAPSettings m_APSettings = new CAPSettings();
		public CMultiChannelSettings MultiChannel = new CMultiChannelSettings();
		public EDisableScreenSaverMode m_DisableScreenSaverMode = EDisableScreenSaverMode.when_TvChannelPlayBackMode;
		public bool m_bProgTvMode;
		public CMediaServer m_MediaServer;
		public string m_RecordFormat = "%C %D %T";
		public TimeSpan m_SchedulerAdditionTime;

		public static string GetApplicationDataPath()
		{
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ZenveMex") + Path.DirectorySeparatorChar;
		}

		public void Load()
		{
			UI.m_Scale = ProgDVB_Ini.ReadInt("UI", "Scale", UI.m_Scale);
			UI.m_VolumeStep = ProgDVB_Ini.ReadInt("UI", "VolumeStep", UI.m_VolumeStep);
			UI.m_AutoHidePanelsTime = TimeSpan.FromSeconds(ProgDVB_Ini.ReadInt("UI", "AutoHidePanelsTime", (int)UI.m_AutoHidePanelsTime.TotalSeconds));
			UI.m_bRightMenu = ProgDVB_Ini.ReadBool("UI", "RightMenu", UI.m_bRightMenu);
			UI.m_bAnimation = ProgDVB_Ini.ReadBool("UI", "Animation", UI.m_bAnimation);
			UI.m_bSingleClickChannelSelect = ProgDVB_Ini.ReadBool("UI", "SingleClickChannelSelect", UI.m_bSingleClickChannelSelect);
			UI.m_bСyclicMoving = ProgDVB_Ini.ReadBool("UI", "CyclicMoving", UI.m_bСyclicMoving);
			m_DisableScreenSaverMode = (EDisableScreenSaverMode)ProgDVB_Ini.ReadInt("Options", "DisableScreenSaverMode", (int)m_DisableScreenSaverMode);
			m_RecordFormat = ProgDVB_Ini.ReadString("Record", "Format", m_RecordFormat);
			m_SchedulerAdditionTime = TimeSpan.FromMinutes(ProgDVB_Ini.ReadInt("Scheduler", "AdditionMinutes", (int)m_SchedulerAdditionTime.TotalMinutes));
			MultiChannel.m_bDualTunerEnabled = ProgDVB_Ini.ReadBool("MultiChannel", "DualTuner", MultiChannel.m_bDualTunerEnabled);
			m_APSettings.bAgcEnabled = ProgDVB_Ini.ReadBool("AudioProcessor", "Agc", m_APSettings.bAgcEnabled);
		}

		/// <summary>
		/// Keeps the options in the INI file, so the next Load gives them back.
		/// </summary>
		public void Applay()
		{
			ProgDVB_Ini.WriteInt("UI", "Scale", UI.m_Scale);
			ProgDVB_Ini.WriteInt("UI", "VolumeStep", UI.m_VolumeStep);
			ProgDVB_Ini.WriteInt("UI", "AutoHidePanelsTime", (int)UI.m_AutoHidePanelsTime.TotalSeconds);
			ProgDVB_Ini.WriteBool("UI", "RightMenu", UI.m_bRightMenu);
			ProgDVB_Ini.WriteBool("UI", "Animation", UI.m_bAnimation);
			ProgDVB_Ini.WriteBool("UI", "SingleClickChannelSelect", UI.m_bSingleClickChannelSelect);
			ProgDVB_Ini.WriteBool("UI", "CyclicMoving", UI.m_bСyclicMoving);
			ProgDVB_Ini.WriteInt("Options", "DisableScreenSaverMode", (int)m_DisableScreenSaverMode);
			ProgDVB_Ini.WriteString("Record", "Format", m_RecordFormat);
			ProgDVB_Ini.WriteInt("Scheduler", "AdditionMinutes", (int)m_SchedulerAdditionTime.TotalMinutes);
			ProgDVB_Ini.WriteBool("MultiChannel", "DualTuner", MultiChannel.m_bDualTunerEnabled);
			ProgDVB_Ini.WriteBool("AudioProcessor", "Agc", m_APSettings.bAgcEnabled);
		}
	}

	/// <summary>
	/// An equalizer preset: ten bands and a pre-amplifier level. None are built in.
	/// </summary>
	public class EqualizerPreset
	{
		public const int BandCount = 10;

		public string m_Name = "";
		public int m_PreAmp;
		public int[] m_Band = new int[BandCount];

		/// <summary>
		/// Fills the list anew with the presets of the INI file's [EqualizerPresets] section:
		/// Preset1, Preset2, ... each "name,pre-amplifier,band 1,...,band 10". A line that does not
		/// hold a name and eleven numbers is left out.
		/// </summary>
		public static void LoadPresets(System.Collections.Generic.ICollection<EqualizerPreset> list, string path, string name, CMyOptions.CAPSettings settings)
		{
			list.Clear();
			string line;
			for (int i = 1; (line = CMyOptions.ProgDVB_Ini.ReadString("EqualizerPresets", "Preset" + i, null)) != null; i++)
			{
				string[] v = line.Split(',');
				EqualizerPreset preset = new EqualizerPreset { m_Name = v[0].Trim() };
				bool ok = v.Length == BandCount + 2 && int.TryParse(v[1], out preset.m_PreAmp);
				for (int b = 0; ok && b < BandCount; b++)
					ok = int.TryParse(v[b + 2], out preset.m_Band[b]);
				if (ok)
					list.Add(preset);
			}
		}
	}
}
