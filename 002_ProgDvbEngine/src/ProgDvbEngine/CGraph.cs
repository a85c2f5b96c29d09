/*
 * Wraps an integer graph ID that each instance method passes to a native Module1 function, so a
 * CGraph is a handle rather than the graph itself. ID 0 marks the current graph and -1 an invalid
 * one, as GetCurrentValue, GetInvalid, IsCurrent and IsInvalid agree. A CGraph also keeps the
 * CVideoWindow that registers itself here when constructed. When built by the internal
 * constructor, it owns a CRecord that refers back to it.
 */
using Microsoft.VisualC;
using System;
using System.Runtime.InteropServices;

namespace ProgDvbEngine
{
	public partial class CGraph : IEquatable<CGraph>
	{
		public class CMediaChannelStatus
		{
            public bool m_bCrypted;

            public bool m_bNoKey;

            public bool m_bTrafficPressent;
		}

		private int m_ID;

		private CVideoWindow m_pVideoWindow;

		public CRecord Record;

		/// <summary>
		/// The public constructor leaves Record null, so Record is usable only on graphs built
		/// through the internal constructor, including those from GetCurrentValue and GetInvalid.
		/// </summary>
		public CGraph()
		{
			this.m_ID = 0;
			this.m_pVideoWindow = null;
			this.Record = null;
		}

		internal CGraph(int v)
		{
			this.m_ID = v;
			this.m_pVideoWindow = null;
			this.Record = new CRecord(this);
		}

		internal int GetID()
		{
			return this.m_ID;
		}

		internal void Set(int v)
		{
			this.m_ID = v;
		}

		public static CGraph GetCurrentValue()
		{
			return new CGraph(0);
		}

		public static CGraph GetInvalid()
		{
			return new CGraph(-1);
		}

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool Equals(CGraph obj)
		{
			return obj.m_ID == this.m_ID;
		}

        [return: MarshalAs(UnmanagedType.U1)]
		public bool IsSame(CGraph obj)
		{
			return obj.m_ID == this.m_ID;
		}

        [return: MarshalAs(UnmanagedType.U1)]
		public bool IsCurrent()
		{
			return this.m_ID == 0;
		}

        [return: MarshalAs(UnmanagedType.U1)]
		public bool IsInvalid()
		{
			return this.m_ID == -1;
		}

		public CVideoWindow GetVideoWindow()
		{
			return this.m_pVideoWindow;
		}

		public void SetVideoWindow(CVideoWindow v)
		{
			this.m_pVideoWindow = v;
		}

        [return: MarshalAs(UnmanagedType.U1)]
		public bool Select()
		{
			return Module1.VideoWindow_SelectGraph(this.m_ID);
		}

        [return: MarshalAs(UnmanagedType.U1)]
		public bool Close()
		{
			return Module1.VideoWindow_CloseGraph(this.m_ID);
		}

        [return: MarshalAs(UnmanagedType.U1)]
		public static bool CloseAllGraphs()
		{
			// Passes -2 as the graph ID instead of an instance ID, so no CGraph object is needed.
			return Module1.VideoWindow_CloseGraph(-2);
		}

        [return: MarshalAs(UnmanagedType.U1)]
		public bool ParentControlDialogMode([MarshalAs(UnmanagedType.U1)] bool en)
		{
			return Module1.VideoWindow_ParentControlDialogMode(this.m_ID, en);
		}

        [return: MarshalAs(UnmanagedType.U1)]
		public static bool stResetParentControlDialogMode()
		{
			return Module1.VideoWindow_ParentControlDialogMode(-1, false);
		}

		public unsafe BaseTypes.Channel GetCurrentChannel()
		{
			// A null pointer from the engine gives null; otherwise a Channel is built from the
			// native channel record.
			ChListFormat.TChannelInfoStruct* ptr = (ChListFormat.TChannelInfoStruct*)Module1.Engine_GetCurrentChannel(this.m_ID);
			BaseTypes.Channel result;
			if (ptr == null)
			{
				result = null;
			}
			else
			{
				result = new BaseTypes.Channel((void*)ptr);
			}
			return result;
		}

        [return: MarshalAs(UnmanagedType.U1)]
		public bool Scanner_UpdateCurrentChannelFromPlayTimePmtTable()
		{
			return Module1.Scanner_PlayTimePmtParser_UpdateCurrentChannel(this.m_ID);
		}

        public int Debug_GetIDValue()
        {
            return this.m_ID;
        }
	}
}
