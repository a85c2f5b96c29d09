using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ProgDvbEngine
{
	/// <summary>
	/// Creates the engine's video window of a graph inside a host window, and moves it.
	/// </summary>
	public partial class CVideoWindow
	{
		/// <summary>
		/// The windows made by Create, by graph ID.
		/// </summary>
		static readonly Dictionary<int, CVideoWindow> m_Windows = new Dictionary<int, CVideoWindow>();

		/// <summary>
		/// Makes the graph's video window as a child of parent, at rect (client coordinates of
		/// parent), and keeps tag with it. Returns null when the engine refuses.
		/// TCreateVideoWindowParams: i32 size@0; i32 graph@4; HWND parent@8; tagRECT rect@16
		/// (left, top, right, bottom); 32 bytes.
		/// </summary>
		public static unsafe CVideoWindow Create(CGraph graph, IntPtr parent, System.Drawing.Rectangle rect, object tag)
		{
			byte* p = stackalloc byte[sizeof(TCreateVideoWindowParams)];
			for (int i = 0; i < sizeof(TCreateVideoWindowParams); i++) p[i] = 0;
			*(int*)p = sizeof(TCreateVideoWindowParams);
			*(int*)(p + 4) = graph.GetID();
			*(IntPtr*)(p + 8) = parent;
			tagRECT* r = (tagRECT*)(p + 16);
			r->left = rect.Left; r->top = rect.Top; r->right = rect.Right; r->bottom = rect.Bottom;
			if (!Module1.VideoWindow_Create((TCreateVideoWindowParams*)p)) return null;

			CVideoWindow vw = new CVideoWindow(graph);
			vw.m_Parent = parent;
			vw.m_Tag = tag;
			m_Windows[graph.GetID()] = vw;
			return vw;
		}

		/// <summary>
		/// The window made for the graph, or null.
		/// </summary>
		public static CVideoWindow Find(CGraph graph)
		{
			CVideoWindow vw;
			return m_Windows.TryGetValue(graph.GetID(), out vw) ? vw : null;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool Move(int x, int y, int w, int h)
		{
			tagRECT r;
			r.left = x; r.top = y; r.right = x + w; r.bottom = y + h;
			return Module1.VideoWindow_MoveWindow(this.m_GraphID.GetID(), &r);
		}

		/// <summary>
		/// Writes the graph's picture into fileName, in the format its extension names. False when
		/// the engine refuses (its error text tells why).
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool CreateScreenShot(string fileName, int quality)
		{
			fixed (char* f = fileName)
				return Module1.VideoWindow_CreateScreenShot(this.m_GraphID.GetID(), f, quality);
		}

		/// <summary>
		/// Forgets the window; the engine's window goes with its host window.
		/// </summary>
		public void Destroy()
		{
			CVideoWindow vw;
			if (m_Windows.TryGetValue(this.m_GraphID.GetID(), out vw) && vw == this)
				m_Windows.Remove(this.m_GraphID.GetID());
		}
	}
}
