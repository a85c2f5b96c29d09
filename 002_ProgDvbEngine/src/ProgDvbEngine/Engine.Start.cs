/*
 * Starts the engine in two steps. Preinitialization sends an 8-byte record with its size and two
 * flag bytes. Start, called later, stores the sync controller and main window in Engine. It then
 * builds 33 engine and 7 scheduler back-calls as Cdecl delegates, turns them into function-pointer
 * tables and passes them to Engine_Start and then to IProgScheduler_CreateInstance. The scheduler
 * is created only after the engine has accepted its start.
 */
using System;
using System.Runtime.InteropServices;
using BaseTypes;

namespace ProgDvbEngine
{
	/// <summary>
	/// The engine start: hands the engine and the scheduler their back-call tables, built from
	/// delegates to the handlers in Module1, in the order the engine reads them.
	/// </summary>
	public unsafe partial struct Engine
	{
		/// <summary>
		/// Every engine back-call is Cdecl and takes the engine's back-call object first. Bool
		/// parameters and returns marshal as one byte (U1), so each signature must match what the
		/// engine expects in that slot.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate void DRecordingState(CFromEngineBackApi* b, SRecordingStateUpdate* s);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate void DGraphText(CFromEngineBackApi* b, int id, char* s);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate void DGraph(CFromEngineBackApi* b, int id);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate void DGraphChannel(CFromEngineBackApi* b, int id, TChannel* ch);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate void DVolume(CFromEngineBackApi* b, int volume, [MarshalAs(UnmanagedType.U1)] bool mute);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.U1)] delegate bool DKey(CFromEngineBackApi* b, char* key);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.U1)] delegate bool DChannelID(CFromEngineBackApi* b, TChannelIdEx* id);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate int DGetChannels(CFromEngineBackApi* b, TChannel* list);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate void DChannels(CFromEngineBackApi* b, TChannel* list, int count);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate void DCIMenu(CFromEngineBackApi* b, SCIMenu* m);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate void DCIStatus(CFromEngineBackApi* b, SCISatus* s);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate void DCIInput(CFromEngineBackApi* b, SCIInputRequest* s);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate void DPmt(CFromEngineBackApi* b, SPmtParserUpdateChannelParams* p);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate void DPat(CFromEngineBackApi* b, SPatParserSidListParams* p);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate void DTuner(CFromEngineBackApi* b, TDeviceTunerState* s);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate void DSubUrls(CFromEngineBackApi* b, int id, SSubChannelUrlCollecttion* s);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate void DTeletext(CFromEngineBackApi* b, int page, int subpage, int count);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate void DEpg(CFromEngineBackApi* b, SEpgEvent* ev);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate void DSimple(CFromEngineBackApi* b);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate void DScanner(CFromEngineBackApi* b, void* from, [MarshalAs(UnmanagedType.U1)] bool afterLock);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate void DMosaic(CFromEngineBackApi* b, SMosaicImage* m);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate void DRect(CFromEngineBackApi* b, int id, tagRECT* r);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate void DChannelText(CFromEngineBackApi* b, SChannelTextInfo* s);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.U1)] delegate bool DAccess(CFromEngineBackApi* b, TChannel* ch, char* r);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.U1)] delegate bool DDynamicUrl(CFromEngineBackApi* b, int id, TChannel* ch);

		/// <summary>
		/// Scheduler back-calls take the scheduler helper pointer first. They fill a separate table
		/// that goes to IProgScheduler_CreateInstance, not to Engine_Start.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate int DSchCommand(Win.Scheduler.CBackApiHalpper* b, int item, ProgScheduler.ECommand.Values cmd, char* param);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.U1)] delegate bool DSchReminder(Win.Scheduler.CBackApiHalpper* b, int item, ProgScheduler.SReminderParams* p);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate int DSchStartRecord(Win.Scheduler.CBackApiHalpper* b, int item, TChannelIdEx* id, SRecordStartParams* p);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate int DSchSetChannel(Win.Scheduler.CBackApiHalpper* b, int item, ProgScheduler.TSetChannelParams* p);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.U1)] delegate bool DSchListUpdate(Win.Scheduler.CBackApiHalpper* b);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.U1)] delegate bool DSchError(Win.Scheduler.CBackApiHalpper* b, int item, ProgScheduler.EErrors.Values er);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.U1)] delegate bool DSchItemState(Win.Scheduler.CBackApiHalpper* b, [MarshalAs(UnmanagedType.U1)] bool start, TDateTime startUtc, Win.Scheduler.SItem* item);

		/// <summary>
		/// The delegates stay referenced here for as long as the engine may call them.
		/// </summary>
		static Delegate[] m_EngineBackCalls, m_SchedulerBackCalls;

		/// <summary>
		/// Prepares the engine before the host's window exists.
		/// TPreinitializationParams: i32 size@0; u8 in a new process@4; u8 no graph mode@5; 8 bytes.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool Preinitialization(bool inNewProcess, bool noGraphMode)
		{
			// The whole record is cleared as one long, then the size is written over bytes 0-3, so
			// bytes 6 and 7 stay zero. For example, inNewProcess true and noGraphMode false give
			// the bytes 08 00 00 00 01 00 00 00.
			byte* p = stackalloc byte[8];
			*(long*)p = 0;
			*(int*)p = 8;
			p[4] = (byte)(inNewProcess ? 1 : 0);
			p[5] = (byte)(noGraphMode ? 1 : 0);
			return Module1.Engine_Preinitialization((TPreinitializationParams*)p);
		}

		/// <summary>
		/// Starts the engine and the scheduler. Events are handed to the host through sync; the
		/// engine's windows are children of mainWindow.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool Start(ISyncController sync, IntPtr mainWindow)
		{
			// The host settings are stored before any table is built or the engine is started, so
			// they are already set when Engine_Start runs.
			m_pSyncControl = sync;
			m_MainWindow = mainWindow;
			// Each delegate's position is its slot in the 33-entry table. Inserting, removing or
			// reordering one shifts every later slot, so the engine would call a handler with the
			// wrong signature. Several handlers share a delegate type (DGraph, DGetChannels,
			// DChannels, DSimple): the type fixes only the signature, and the position picks the
			// event.
			m_EngineBackCalls = new Delegate[]
			{
				new DRecordingState(Module1.HandleRecordingStateUpdate), new DGraphText(Module1.HandleAfterFileChannelChange),
				new DGraph(Module1.HandleFilePlaybackFinish), new DGraphChannel(Module1.HandleAfterChannelChange),
				new DGraph(Module1.HandleAfterChangeCurrentGraph), new DGraph(Module1.HandleAfterRenderInit),
				new DVolume(Module1.HandleUpdateMuteAndVolume), new DKey(Module1.HandleRemoteControlKey),
				new DChannelID(Module1.HandleChannelChange), new DGetChannels(Module1.GetAllChannels),
				new DGetChannels(Module1.GetRadioAndTvChannels), new DGetChannels(Module1.GetTransponderChannels),
				new DGetChannels(Module1.GetCurrentChannelList), new DChannels(Module1.HandleReceiveChannelList),
				new DCIMenu(Module1.HandleCIUpdateMenu), new DCIStatus(Module1.HandleCIStatus),
				new DCIInput(Module1.HandleCIRequestInput), new DPmt(Module1.HandlePmtParserChannelUpdate),
				new DPat(Module1.HandlePatParserSidList), new DChannels(Module1.HandlePatScannedChannels),
				new DTuner(Module1.HandleUpdateTunerState), new DSubUrls(Module1.HandleUpdateSubChannelsUrls),
				new DTeletext(Module1.HandleTeletextPageUpdated), new DEpg(Module1.HandleEpgEvent),
				new DSimple(Module1.HandleEngineRestart), new DSimple(Module1.HandleEngineLostConnection),
				new DScanner(Module1.HandleScannerEvent), new DMosaic(Module1.HandleMosaicImageReceive),
				new DGraph(Module1.HandleTimeShiftOverfill), new DRect(Module1.HandleSecondScreenChanged),
				new DChannelText(Module1.HandleChannelInformationFromStream), new DAccess(Module1.HandleAskAccessAuthentication),
				new DDynamicUrl(Module1.HandleUpdateDynamicUrl),
			};
			// Seven scheduler slots, which must also stay in the order the scheduler reads them.
			m_SchedulerBackCalls = new Delegate[]
			{
				new DSchCommand(Module1.HandleSchedulerCommand), new DSchReminder(Module1.HandleSchedulerReminder),
				new DSchStartRecord(Module1.HandleSchedulerStartRecord), new DSchSetChannel(Module1.HandleSchedulerSetChannel),
				new DSchListUpdate(Module1.HandleSchedulerListUpdate), new DSchError(Module1.HandleSchedulerError),
				new DSchItemState(Module1.HandleSchedulerItemState),
			};
			// Both tables are copied by the engine during the call.
			IntPtr* engineTable = stackalloc IntPtr[m_EngineBackCalls.Length];
			// The tables are sized from the delegate arrays, so a new entry is counted without
			// further changes here.
			IntPtr* schedulerTable = stackalloc IntPtr[m_SchedulerBackCalls.Length];
			// GetFunctionPointerForDelegate gives a native entry point that stays callable only
			// while its delegate is alive. That is why the pointers are taken from the delegates
			// held in the static arrays and not from temporary ones.
			for (int i = 0; i < m_EngineBackCalls.Length; i++) engineTable[i] = Marshal.GetFunctionPointerForDelegate(m_EngineBackCalls[i]);
			for (int i = 0; i < m_SchedulerBackCalls.Length; i++) schedulerTable[i] = Marshal.GetFunctionPointerForDelegate(m_SchedulerBackCalls[i]);

			// TStartParams: i32 size@0; back-call object@8; table@16; main window@24.
			IntPtr* start = stackalloc IntPtr[4];
			// Four IntPtr slots give offsets 0, 8, 16 and 24 with 8-byte pointers. The size fills
			// a whole slot, which also zeroes bytes 4-7 as padding.
			start[0] = (IntPtr)sizeof(TStartParams);
			// No back-call object is given; the table alone carries the handlers.
			start[1] = IntPtr.Zero;
			start[2] = (IntPtr)engineTable;
			start[3] = mainWindow;
			// When the engine refuses, Start returns false before the scheduler is created, and
			// the delegate arrays and host settings stay assigned.
			if (!Module1.Engine_Start((TStartParams*)start)) return false;

			// SCreateInstanceParams: i32 size@0; back-call object@8; table@16.
			IntPtr* create = stackalloc IntPtr[3];
			// The same pattern with three slots: the size, a zero object and the scheduler table
			// at offset 16.
			create[0] = (IntPtr)sizeof(ProgScheduler.SCreateInstanceParams);
			create[1] = IntPtr.Zero;
			create[2] = (IntPtr)schedulerTable;
			ProgScheduler.IProgScheduler* scheduler = null;
			// A failed scheduler creation does not fail Start. Module1.dn keeps its previous
			// value, and the method still returns true because Engine_Start succeeded.
			if (Module1.IProgScheduler_CreateInstance((ProgScheduler.SCreateInstanceParams*)create, &scheduler)) Module1.dn = scheduler;
			return true;
		}
	}
}
