/*
 * Draws and shows on-screen overlay windows for one video window; each call passes a window ID,
 * cast to a native pointer, to Module1. GetMaxWindowCount reaches the engine through the owning
 * CVideoWindow and its graph, so the owner must be set first; the CVideoWindow constructor does
 * this. The subtitle and GUI-mode queries return static cached values instead of calling the
 * engine.
 */
using Microsoft.VisualC;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace ProgDvbEngine
{
	public struct COSD
	{
		public class OSDWindowParams
		{
			public int Left;

			public int Top;

			public int Bottom;

			public int Right;

            public bool bDialog;

			public string Name;

			public int m_Transparency;

			public int m_ID;
		}

		public class COSDSettings
		{
            public bool m_bEnabled;

            public bool m_bHdMode;

            public bool m_bHDModePossible;

			public TimeSpan m_ShowTime;

			public TimeSpan m_SubtitlesDelay;

            public bool m_bSubtitleEnabled;

            public bool m_bKeepOSDRatio;

            public bool m_bGuiMode;

			public Rectangle m_SdSubtitlesRect;

			public Rectangle m_HdSubtitlesRect;

			public Font m_SdSubtitlesFont;

			public Font m_HdSubtitlesFont;

			public Color m_SubtitlesColor;

			public Color m_SubtitlesBackColor;

			public Color m_TransparencyColor;
		}

		public delegate void COnHideWindow(CGraph graph, long wndID);

		internal CVideoWindow m_pOwner;

		internal static bool m_bIsSubtitleEnabledCache;

		internal static bool m_bIsGuiModeCache;

		public static COSD.COnHideWindow OnHideWindow;

		internal void SetOwner(CVideoWindow v)
		{
			this.m_pOwner = v;
		}

		public int GetMaxWindowCount()
		{
			return Module1.OSD_GetMaxWindowCount(this.m_pOwner.m_GraphID.GetID());
		}

		public unsafe void Destroy(long id)
		{
			int p_ID = (int)id;
			// The window is hidden before it is deleted.
			Module1.OSD_SetWindowVisible((void*)p_ID, false);
			Module1.OSD_DeleteWindow((void*)p_ID);
		}

        [return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool Draw(long id, Bitmap gr)
		{
			Rectangle rect = new Rectangle(0, 0, gr.Width, gr.Height);
			// Locks the whole bitmap read-only in its own pixel format. The Scan0 pointer is valid
			// only until UnlockBits, so the native call must finish before the unlock.
			BitmapData bitmapData = gr.LockBits(rect, ImageLockMode.ReadOnly, gr.PixelFormat);
			IntPtr scan = bitmapData.Scan0;
			bool result = Module1.OSD_SetBitmap((void*)(int)id, gr.Width, gr.Height, (byte*)(void*)scan);
			gr.UnlockBits(bitmapData);
			return result;
		}

		public unsafe void Show(long id, [MarshalAs(UnmanagedType.U1)] bool visible)
		{
			Module1.OSD_SetWindowVisible((void*)(int)id, visible);
		}

        [return: MarshalAs(UnmanagedType.U1)]
		public static bool IsSubtitleEnabled()
		{
			return COSD.m_bIsSubtitleEnabledCache;
		}

        [return: MarshalAs(UnmanagedType.U1)]
		public static bool IsGuiMode()
		{
			return COSD.m_bIsGuiModeCache;
		}
	}
}
