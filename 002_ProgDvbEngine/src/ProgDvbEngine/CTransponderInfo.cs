/*
 * Describes one transponder or stream source as public fields. The constructor gives both names
 * empty strings, a null URL and zero for every numeric and enum field; Assign copies the fields
 * from another instance.
 */
using Microsoft.VisualC;

namespace ProgDvbEngine
{
	public class CTransponderInfo
	{
		public string m_ChName;

		public string m_GroupName;

		public int m_Frequency;

		public int m_SymbolRate;

        public bool m_IsVertPol;

		public BaseTypes.EModulationValues m_Modulation;

		public BaseTypes.DeviceID m_DeviceID;

		public BaseTypes.EFecValues m_FEC;

		public string m_Url;

		public BaseTypes.ERollOffValues m_RollOff;

		public BaseTypes.EPilotValues m_Pilot;

		public BaseTypes.S2ExtParams m_S2Ext;

		public CTransponderInfo()
		{
			this.m_Frequency = 0;
			this.m_SymbolRate = 0;
			this.m_IsVertPol = false;
			this.m_Modulation = (BaseTypes.EModulationValues)0;
			string text = "";
			this.m_ChName = text;
			this.m_GroupName = text;
			this.m_DeviceID.m_DllID = 0uL;
			this.m_DeviceID.m_SubID = 0u;
			this.m_DeviceID.m_Type = (BaseTypes.ETunerTypes)0;
			this.m_FEC = (BaseTypes.EFecValues)0;
			this.m_Url = null;
			this.m_RollOff = (BaseTypes.ERollOffValues)0;
			this.m_Pilot = (BaseTypes.EPilotValues)0;
			this.m_S2Ext.Value = 0u;
		}

		/// <summary>
		/// Copies the fields one by one, so a field added to the class must also be added here, or
		/// copies will keep their own old value for it.
		/// </summary>
		public void Assign(CTransponderInfo c)
		{
			this.m_ChName = c.m_ChName;
			this.m_GroupName = c.m_GroupName;
			this.m_Frequency = c.m_Frequency;
			this.m_SymbolRate = c.m_SymbolRate;
			this.m_IsVertPol = c.m_IsVertPol;
			this.m_Modulation = c.m_Modulation;
			this.m_DeviceID = c.m_DeviceID;
			this.m_FEC = c.m_FEC;
			this.m_Url = c.m_Url;
			this.m_RollOff = c.m_RollOff;
			this.m_Pilot = c.m_Pilot;
			this.m_S2Ext = c.m_S2Ext;
		}
	}
}
