/*
 * Holds engine, licence and device details as public fields for callers to read. Its only
 * behaviour is GetApiVersionOfWrapper, which returns the constant 158 without reading any field.
 */
using Microsoft.VisualC;

namespace ProgDvbEngine
{
	public partial class CAboutEngine
	{
		public string m_ExtName;

		public ERegistrationState m_RegistrationState;

		public ELicenceType m_LicenceType;

		public int m_EngineApiVersion;

		public int m_TrialDays;

		public int m_EngineVerion;

		public int m_ModuleApiVersion;

		public int m_PluginApiVersion;

        public bool m_bRelease;

        public bool m_bStabilityMode;

        public bool m_bX64;

		public string m_CurDevice;

		public string m_CurDeviceFile;

		public int m_CurDeviceID;

        public bool m_bNextGen;

        public bool m_bProgDVBActived;

        public bool m_bProgTvActived;

		public int GetApiVersionOfWrapper()
		{
			return 158;
		}

	}
}
