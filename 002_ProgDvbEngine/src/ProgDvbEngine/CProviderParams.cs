/*
 * Holds tuner and provider settings and converts them to and from the native TProviderParams
 * record by fixed byte offsets. The unsafe constructor reads a record and ToEngineFormat writes
 * one with the same layout, so the two must change together. The layout is: angular position at 0,
 * LNB type at 4, LOF1 at 8, LOF2 at 12, switch at 16, power byte at 20, device ID block at 24, two
 * 8-byte DiSEqC entries from 40, buffering at 104, flag bytes at 108 and 109, and the bandwidth
 * byte at 110.
 */
using Microsoft.VisualC;

namespace ProgDvbEngine
{
	public class CProviderParams
	{
		public struct TDiseqDevice
		{
			public EDiseqTypes m_Type;

			public int m_PortOrPosition;
		}

        public ELnbTypes m_LnbType;

        public int m_LOF1;

        public int m_LOF2;

        public int m_Switch;

        public bool m_Power;

        public int m_AngularPositionX10;

        public TDiseqDevice[] m_DiseqDevices;

        public BaseTypes.DeviceID m_DeviceID;

        public int m_BufferingInMs;

        public bool m_bDynamicUrl;

        public bool m_bNotOpenNextClipAfterFinish;

        public EBandwidthAlias m_DefaultBandwith;

		internal unsafe CProviderParams(TProviderParams* dest)
		{
            m_DeviceID.FromEngineFormat((void*)((long)dest + 24L));
			this.m_LnbType = (ELnbTypes)(*(int*)((void*)((long)dest + 4L)));
			this.m_LOF1 = *(int*)((void*)((long)dest + 8L));
			this.m_LOF2 = *(int*)((void*)((long)dest + 12L));
            this.m_Switch = *(int*)((void*)((long)dest + 16L));
			this.m_Power = (*(byte*)((void*)((long)dest + 20L)) != 0);
			this.m_DiseqDevices = new CProviderParams.TDiseqDevice[2];
			int num = 0;
			TProviderParams* ptr = (TProviderParams*)((void*)((long)dest + 40L));
			// Each DiSEqC entry holds its type in the first four bytes and its port or position in
			// the next four, so the second entry starts at offset 48.
			do
			{
				this.m_DiseqDevices[num].m_PortOrPosition = *(int*)((void*)((long)ptr + 4L));
				this.m_DiseqDevices[num].m_Type = (EDiseqTypes)(*(int*)ptr);
				num++;
				ptr = (TProviderParams*)((void*)((long)ptr + 8L));
			}
			while (num < 2);
			this.m_AngularPositionX10 = *(int*)dest;
			this.m_BufferingInMs = *(int*)((void*)((long)dest + 104L));
			this.m_bDynamicUrl = (*(byte*)((void*)((long)dest + 108L)) != 0);
			this.m_bNotOpenNextClipAfterFinish = (*(byte*)((void*)((long)dest + 109L)) != 0);
			this.m_DefaultBandwith = (EBandwidthAlias)(*(byte*)((void*)((long)dest + 110L)));
		}

		public CProviderParams()
		{
			this.m_LnbType = ELnbTypes.KuUniversal;
			this.m_Switch = 0;
			this.m_LOF2 = 0;
			this.m_LOF1 = 0;
			this.m_Power = false;
			this.m_AngularPositionX10 = 0;
            // Both entries start as DT_NONE, so GetDiseqPort on a default instance returns 0.
            m_DiseqDevices = new TDiseqDevice[2] { default(TDiseqDevice), default(TDiseqDevice) };
			int num = 0;
			do
			{
				this.m_DiseqDevices[num].m_Type = EDiseqTypes.DT_NONE;
				num++;
			}
			while (num < 2);
			this.m_BufferingInMs = 0;
			this.m_bDynamicUrl = false;
			this.m_bNotOpenNextClipAfterFinish = false;
		}

		public int GetDiseqPort()
		{
			// Returns the port of the first entry whose type is DT_10, DT_11, DT_22KHZ or
			// DT_MutltiSwitch, or 0 if neither entry has one. For example, entry 0 DT_NONE and
			// entry 1 DT_11 with port 3 give 3. The array must hold at least two entries.
			int num = 0;
			do
			{
				EDiseqTypes type = this.m_DiseqDevices[num].m_Type;
				if (type == EDiseqTypes.DT_10 || type == EDiseqTypes.DT_11 || type == EDiseqTypes.DT_22KHZ || type == EDiseqTypes.DT_MutltiSwitch)
				{
					return this.m_DiseqDevices[num].m_PortOrPosition;
				}
				num++;
			}
			while (num < 2);

			return 0;
		}

		internal unsafe void ToEngineFormat(TProviderParams* dest)
		{
			m_DeviceID.ToEngineFormat((void*)((long)dest + 24L));
			*(int*)((void*)((long)dest + 4L)) = (int)this.m_LnbType;
			*(int*)((void*)((long)dest + 8L)) = this.m_LOF1;
			*(int*)((void*)((long)dest + 12L)) = this.m_LOF2;
			*(int*)((void*)((long)dest + 16L)) = this.m_Switch;
			*(bool*)((void*)((long)dest + 20L)) = this.m_Power;
			int num = 0;
			TProviderParams* ptr = (TProviderParams*)((void*)((long)dest + 40L));
			do
			{
				*(int*)((void*)((long)ptr + 4L)) = this.m_DiseqDevices[num].m_PortOrPosition;
				*(int*)ptr = (int)this.m_DiseqDevices[num].m_Type;
				num++;
				ptr = (TProviderParams*)((void*)((long)ptr + 8L));
			}
			while (num < 2);
			*(int*)dest = this.m_AngularPositionX10;
			*(int*)((void*)((long)dest + 104L)) = this.m_BufferingInMs;
			*(bool*)((void*)((long)dest + 108L)) = this.m_bDynamicUrl;
			*(bool*)((void*)((long)dest + 109L)) = this.m_bNotOpenNextClipAfterFinish;
			*(sbyte*)((void*)((long)dest + 110L)) = (sbyte)this.m_DefaultBandwith;
		}
	}
}
