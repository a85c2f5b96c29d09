using System;
using System.Runtime.InteropServices;

namespace ProgDvbEngine
{
	/// <summary>
	/// Record start and status, as the UI asks for them.
	/// </summary>
	public partial class CRecord
	{
		public partial class CRecordProcessID
		{
			/// <summary>
			/// The graph that records, when known.
			/// </summary>
			internal CGraph m_Graph;

			public CRecordStatus GetStatus()
			{
				return CRecord.GetStatus(this.m_Graph, this);
			}

			[return: MarshalAs(UnmanagedType.U1)]
			public bool Stop()
			{
				return Module1.Record_Stop(this.m_Graph.GetID(), this.m_ID);
			}
		}

		/// <summary>
		/// Starts a record of graph into fileName (up to 999 chars). utcEnd is the planned end,
		/// MinValue for none. Returns the record's ID, kept with the graph the engine records on, or
		/// null with the engine's reason when it refuses.
		/// SRecordStartParams: i32 graph@0; w[1000] fileName@4; TDateTime end@2004; i32
		/// actionAfterFinish@2012; 2016 bytes.
		/// </summary>
		internal static unsafe CRecordProcessID Start(CGraph graph, string fileName, out string errorMessage, DateTime utcEnd, int actionAfterFinish)
		{
			byte* p = stackalloc byte[sizeof(SRecordStartParams)];
			for (int i = 0; i < sizeof(SRecordStartParams); i++) p[i] = 0;
			*(int*)p = graph.GetID();
			char* name = (char*)(p + 4);
			for (int i = 0; i < fileName.Length && i < 999; i++) name[i] = fileName[i];
			((TDateTime*)(p + 2004))->m_Value = utcEnd == DateTime.MinValue ? 0 : utcEnd.ToOADate();
			*(int*)(p + 2012) = actionAfterFinish;
			int id = Module1.Record_Start((SRecordStartParams*)p);
			if (id == 0)
			{
				errorMessage = Engine.GetLastErrorText() ?? "Record start failed";
				return null;
			}
			errorMessage = "";
			CRecordProcessID rec = new CRecordProcessID(id);
			rec.m_Graph = graph;
			CRecordStatus status = GetStatus(graph, rec);
			return status == null ? rec : status.m_RecordProcessID;
		}

		/// <summary>
		/// The status of the record id of graph, or of the graph's latest record when id is null.
		/// Returns null when there is no such record. A planned end of day 0 (none) reads as MinValue.
		/// TRecordStatus: i32 graph@0 (in/out); i32 recProcId@4 (in/out, 0 = the latest); u8
		/// recording@8; i32 finishCommand@12; TDateTime end@16; w[1000] fileName@24; TDateTime
		/// start@2024; i64 fileSize@2032; i64 freeOnDisk@2040; 2048 bytes.
		/// </summary>
		internal static unsafe CRecordStatus GetStatus(CGraph graph, CRecordProcessID id)
		{
			byte* p = stackalloc byte[sizeof(TRecordStatus)];
			for (int i = 0; i < sizeof(TRecordStatus); i++) p[i] = 0;
			*(int*)p = graph.GetID();
			*(int*)(p + 4) = id == null ? 0 : id.m_ID;
			if (!Module1.Record_GetStatus((TRecordStatus*)p) || p[8] == 0) return null;

			CRecordStatus st = new CRecordStatus();
			st.m_RecordProcessID = new CRecordProcessID(*(int*)(p + 4));
			st.m_RecordProcessID.m_Graph = new CGraph(*(int*)p);
			st.m_FinishCommand = *(int*)(p + 12);
			st.m_UtcFinishTime = ((TDateTime*)(p + 16))->m_Value == 0 ? DateTime.MinValue : Module1.GetUtcTimeFromEngineFormat(*(TDateTime*)(p + 16));
			st.m_FileName = new string((char*)(p + 24));
			st.m_UtcStartTime = Module1.GetUtcTimeFromEngineFormat(*(TDateTime*)(p + 2024));
			st.m_FileSize = *(long*)(p + 2032);
			st.m_FreeOnDisk = *(long*)(p + 2040);
			return st;
		}
	}
}
