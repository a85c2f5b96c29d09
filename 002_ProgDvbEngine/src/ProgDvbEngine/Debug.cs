/*
 * Opens the engine's filter tree view for a graph's ID on the given window handle, with
 * Engine.m_ShowWindowCounter raised by one during the call; gr must not be null.
 */
namespace ProgDvbEngine
{
    using System;
    using System.Runtime.InteropServices;

    public struct Debug
    {
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool ShowFilerManagerTree(CGraph gr, IntPtr wnd)
        {
            Engine.m_ShowWindowCounter++;
            bool flag = Module1.Debug_ShowFilerManagerTree(gr.GetID(), (HWND__*) wnd.ToPointer());
            Engine.m_ShowWindowCounter--;
            return flag;
        }
    }
}
