/*
 * Fronts one native video window for a graph: each getter and setter passes the stored graph's ID
 * to a Module1 function. The constructor links the graph back to this window and makes itself the
 * owner of the embedded COSD, which GetMaxWindowCount needs. The enum setters cast through a
 * signed or unsigned byte into the native value types, so managed and native enum numbers must
 * match.
 */
using Microsoft.VisualC;
using System;
using System.Runtime.InteropServices;

namespace ProgDvbEngine
{
	public partial class CVideoWindow : IDisposable
	{
		internal IntPtr m_Parent;

		internal CGraph m_GraphID;

		internal object m_Tag;

		public string m_DefaultCaption;

		public COSD m_OSD;

		public CVideoWindow(CGraph graph)
		{
			this.m_GraphID = graph;
			graph.SetVideoWindow(this);
			this.m_OSD.m_pOwner = this;
			this.m_Parent = IntPtr.Zero;
			this.m_Tag = null;
		}

		private void CleanUp()
		{
		}

		public CGraph GetID()
		{
			return this.m_GraphID;
		}

		public static void MoveWindowSeries([MarshalAs(UnmanagedType.U1)] bool before, [MarshalAs(UnmanagedType.U1)] bool is_process)
		{
		}

		public IntPtr GetParentHwnd()
		{
			return this.m_Parent;
		}

		public object GetTag()
		{
			return this.m_Tag;
		}

        [return: MarshalAs(UnmanagedType.U1)]
		public bool IsPaused()
		{
			return Module1.Playback_IsPaused(this.m_GraphID.GetID());
		}

		public int GetZoom()
		{
			return Module1.VideoWindow_GetVideoZoom(this.m_GraphID.GetID());
		}

        [return: MarshalAs(UnmanagedType.U1)]
		public bool SetZoom2(int v)
		{
			return Module1.VideoWindow_SetVideoZoom(this.m_GraphID.GetID(), v);
		}

		public BaseTypes.ERatio GetRatio()
		{
			return (BaseTypes.ERatio)Module1.VideoWindow_GetVideoRatio(this.m_GraphID.GetID());
		}

        [return: MarshalAs(UnmanagedType.U1)]
		public bool SetRatio(BaseTypes.ERatio c)
		{
			return Module1.VideoWindow_SetVideoRatio(this.m_GraphID.GetID(), (ChListFormat.ERatio.Values)((sbyte)c));
		}

		public BaseTypes.ELetterBox GetLetterBox()
		{
			return (BaseTypes.ELetterBox)Module1.VideoWindow_GetLetterBox(this.m_GraphID.GetID());
		}

        [return: MarshalAs(UnmanagedType.U1)]
		public bool SetLetterBox(BaseTypes.ELetterBox lb)
		{
			return Module1.VideoWindow_SetLetterBox(this.m_GraphID.GetID(), (ChListFormat.ELetterBox.Values)((sbyte)lb));
		}

		public BaseTypes.E3DFormat Get3DFormat()
		{
			return (BaseTypes.E3DFormat)Module1.VideoWindow_Get3DFormat(this.m_GraphID.GetID());
		}

        [return: MarshalAs(UnmanagedType.U1)]
		public bool Set3DFormat(BaseTypes.E3DFormat lb)
		{
			return Module1.VideoWindow_Set3DFormat(this.m_GraphID.GetID(), (ChListFormat.E3DFormat.Values)((byte)lb));
		}

		/// <summary>
		/// Passes the constant -100000 instead of a caller value; SetParallax passes its argument
		/// through the same native call and also returns the result.
		/// </summary>
		public static int GetParallax()
		{
			return Module1.VideoWindow_GetSetParallax(-100000);
		}

		public static int SetParallax(int v)
		{
			return Module1.VideoWindow_GetSetParallax(v);
		}

        [return: MarshalAs(UnmanagedType.U1)]
		public static bool MultiChannelRendering([MarshalAs(UnmanagedType.U1)] bool renderAllWindows)
		{
			return Module1.VideoWindow_MultiChannelRendering(renderAllWindows);
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool c)
		{
		}

		/// <summary>
		/// Runs Dispose(true) and then suppresses finalization; Dispose(bool) has an empty body
		/// here, so disposing releases nothing in this class.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
