using System;
using System.Runtime.InteropServices;

namespace ProgDvbEngine
{
	/// <summary>
	/// What the UI asks of a graph: its video window, its recording and its record start.
	/// </summary>
	public partial class CGraph
	{
		/// <summary>
		/// Graphs are compared by ID, so lists and dictionaries find a graph whatever instance
		/// names it.
		/// </summary>
		public override bool Equals(object obj)
		{
			CGraph g = obj as CGraph;
			return g != null && g.m_ID == this.m_ID;
		}

		public override int GetHashCode()
		{
			return this.m_ID;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsGood()
		{
			return !this.IsInvalid();
		}

		/// <summary>
		/// The tag of the video window made for this graph, or null when it has none.
		/// </summary>
		public object GetTag()
		{
			CVideoWindow vw = CVideoWindow.Find(this);
			return vw == null ? null : vw.GetTag();
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsVideoWindowPressent()
		{
			return CVideoWindow.Find(this) != null;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool Video_MoveWindow(int x, int y, int w, int h, [MarshalAs(UnmanagedType.U1)] bool repaint)
		{
			CVideoWindow vw = CVideoWindow.Find(this);
			return vw != null && vw.Move(x, y, w, h);
		}

		public BaseTypes.Ratio VideoWindow_GetRatio()
		{
			return new BaseTypes.Ratio((BaseTypes.ERatio)Module1.VideoWindow_GetVideoRatio(this.m_ID));
		}

		public BaseTypes.ELetterBox VideoWindow_GetLetterBox()
		{
			return (BaseTypes.ELetterBox)Module1.VideoWindow_GetLetterBox(this.m_ID);
		}

		public BaseTypes.E3DFormat VideoWindow_Get3DFormat()
		{
			return (BaseTypes.E3DFormat)Module1.VideoWindow_Get3DFormat(this.m_ID);
		}

		/// <summary>
		/// Bytes 0, 1, 2: crypted, no key, traffic present.
		/// </summary>
		public unsafe CMediaChannelStatus GetChannelStatus()
		{
			byte* p = stackalloc byte[16];
			for (int i = 0; i < 16; i++) p[i] = 0;
			if (!Module1.AV_GetChannelStatus(this.m_ID, (TMediaChannelStatus*)p)) return null;
			CMediaChannelStatus st = new CMediaChannelStatus();
			st.m_bCrypted = p[0] != 0;
			st.m_bNoKey = p[1] != 0;
			st.m_bTrafficPressent = p[2] != 0;
			return st;
		}

		/// <summary>
		/// The graph's latest recording, or null when it records nothing.
		/// </summary>
		public CRecord.CRecordProcessID IsAnyRecordingInGraph()
		{
			CRecord.CRecordStatus st = CRecord.GetStatus(this, null);
			return st == null ? null : st.m_RecordProcessID;
		}

		/// <summary>
		/// Starts recording this graph into fileName. Returns the record's ID, or null with an
		/// error text when the engine refuses.
		/// </summary>
		public CRecord.CRecordProcessID StartRecord(string fileName, out string errorMessage, DateTime utcEnd, int actionAfterFinish)
		{
			return CRecord.Start(this, fileName, out errorMessage, utcEnd, actionAfterFinish);
		}
	}
}
