using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BaseTypes;

namespace ProgDvbEngine
{
	/// <summary>
	/// Channel setting, the graph list and the last error, as the UI asks for them.
	/// </summary>
	public partial struct Engine
	{
		/// <summary>
		/// Opens ch (null for none) on the current graph, or on a new graph in the background
		/// modes, with the devices of providers (at most 5 are passed). Returns the graph, invalid
		/// when the engine refuses.
		/// TSetChannelParams: ChannelID@0 (32 bytes); i32 nProviders@32; TProviderParams[5]@36,
		/// stride 112; i32 mode@596 (ESetChildChannelMode); channel record pointer@600 (1926 bytes
		/// in engine form, or null); 608 bytes.
		/// </summary>
		public static unsafe CGraph SetChannel(Channel ch, List<CProviderParams> providers, ESetChildChannelMode mode)
		{
			byte* p = stackalloc byte[sizeof(TSetChannelParams)];
			for (int i = 0; i < sizeof(TSetChannelParams); i++) p[i] = 0;
			byte* record = stackalloc byte[Channel.EngineSize];
			if (ch != null)
			{
				ch.m_ID.ToEngineFormat(p);
				ch.ToEngineFormat(record);
				*(byte**)(p + 600) = record;
			}
			int n = 0;
			if (providers != null)
				for (; n < providers.Count && n < 5; n++)
					providers[n].ToEngineFormat((TProviderParams*)(p + 36 + n * sizeof(TProviderParams)));
			*(int*)(p + 32) = n;
			*(int*)(p + 596) = (int)mode;
			return new CGraph(Module1.Engine_SetChannel((TSetChannelParams*)p));
		}

		/// <summary>
		/// The engine's graphs, the current one and the most it can open.
		/// TEnumGraphDesctiptions: i32 capacity@0 (in, 16); i32 count@4; i32 currentGraph@8; i32
		/// maxGraphsCount@12; TItem[16]@16, stride 2040 (see CGraphDescription); 32656 bytes.
		/// </summary>
		public static unsafe CGraphDescriptionList GetGraphDescriptionList()
		{
			byte[] buffer = new byte[sizeof(TEnumGraphDesctiptions)];
			CGraphDescriptionList res = new CGraphDescriptionList();
			fixed (byte* p = buffer)
			{
				*(int*)p = 16;
				if (!Module1.VideoWindow_EnumGraphs((TEnumGraphDesctiptions*)p)) return res;
				int count = Math.Min(*(int*)(p + 4), 16);
				res.m_CurrentGraph = new CGraph(*(int*)(p + 8));
				res.m_MaxGraphsCount = *(int*)(p + 12);
				res.m_List = new CGraphDescription[count];
				for (int i = 0; i < count; i++)
					res.m_List[i] = new CGraphDescription((TEnumGraphDesctiptions.TItem*)(p + 16 + i * sizeof(TEnumGraphDesctiptions.TItem)));
			}
			return res;
		}

		/// <summary>
		/// The settings dialog of the module that serves the device. Layout: i32 size@0, DeviceID@4,
		/// owner window@24.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool ShowModuleDialog(IntPtr owner, DeviceID id)
		{
			byte* p = stackalloc byte[32];
			for (int i = 0; i < 32; i++) p[i] = 0;
			*(int*)p = 32;
			id.ToEngineFormat(p + 4);
			*(long*)(p + 24) = owner.ToInt64();
			return Module1.Module_ShowDialog((TShowDialogParams*)p);
		}

		/// <summary>
		/// Asks for a picture of each channel, at most 64 per request; each answer comes through
		/// OnMosaicImageReceive. SMosaicRequestParams: i32 count@0; ChannelID[64]@4, stride 32.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool RequestMosaicImages(IList<ChannelID> ids)
		{
			byte* p = stackalloc byte[4 + 64 * ChannelID.EngineSize];
			bool ok = true;
			for (int first = 0; first < ids.Count; first += 64)
			{
				int n = Math.Min(ids.Count - first, 64);
				*(int*)p = n;
				for (int i = 0; i < n; i++)
					ids[first + i].ToEngineFormat(p + 4 + i * ChannelID.EngineSize);
				ok &= Module1.Mosaic_RequestImages((SMosaicRequestParams*)p);
			}
			return ok;
		}

		/// <summary>
		/// The engine's last error text, or null when there is none.
		/// </summary>
		public static unsafe string GetLastErrorText()
		{
			char* buffer = stackalloc char[1000];
			buffer[0] = '\0';
			if (!Module1.Debug_GetLastErrorText(buffer, 1000) || buffer[0] == '\0') return null;
			return new string(buffer);
		}
	}
}
