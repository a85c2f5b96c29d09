// Stand-in for the platform's OSD settings store: holds the settings the UI sets (the fields are
// 002's COSD.COSDSettings) and gives them back.
using ProgDvbEngine;

namespace CommonWin32.ProgDvbExtAPI
{
	public class OSDSettings : COSD.COSDSettings
	{
		static OSDSettings m_Settings = new OSDSettings();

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
