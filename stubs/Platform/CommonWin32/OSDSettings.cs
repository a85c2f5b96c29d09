// Stand-in for the platform's OSD settings store: holds the settings the UI sets (the fields are
// 002's COSD.COSDSettings) and gives them back; until then, the INI file's [OSD] Enabled and
// VisibleInterval (the values the popup manager reads and writes).
using System;
using ProgDvbEngine;
using ProgDvbNet;

namespace CommonWin32.ProgDvbExtAPI
{
	public class OSDSettings : COSD.COSDSettings
	{
		static OSDSettings m_Settings = new OSDSettings
		{
			m_bEnabled = CMyOptions.ProgDVB_Ini.ReadBool("OSD", "Enabled", true),
			m_ShowTime = TimeSpan.FromSeconds(CMyOptions.ProgDVB_Ini.ReadInt("OSD", "VisibleInterval", 5)),
		};

		public static OSDSettings Get()
		{
			return m_Settings;
		}

		public static void SetSettings(OSDSettings s)
		{
			m_Settings = s;
		}

		public static bool IsSubtitleEnabled(bool bCached)
		{
			return m_Settings.m_bSubtitleEnabled;
		}
	}
}
