/*
 * Carries start-up options as public fields. The constructor nulls both config strings and turns
 * timeshift icon generation off; the other flags keep their default of false.
 */
using Microsoft.VisualC;

namespace ProgDvbEngine
{
	public class CPreinitialization
	{
		public bool m_bNoGraphMode;

		public bool m_bInNewProcess;

		public string m_ConfigPath;

		public string m_ConfigFileName;

		public bool m_bCheckLastGoodExit;

        public bool m_bRestartApplication;

		public bool m_bEnableCrashReport;

		public bool m_bEnableTimeShiftIconsGeneration;

		public CPreinitialization()
		{
			this.m_ConfigPath = null;
			this.m_ConfigFileName = null;
			this.m_bEnableTimeShiftIconsGeneration = false;
		}
	}
}
