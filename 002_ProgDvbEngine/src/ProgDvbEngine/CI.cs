/*
 * Static bridge for common-interface slot menus. OpenMenu and CloseMenu pass a slot number to
 * Module1, and three public static delegate fields hold the callbacks for menu updates, status
 * text and input requests. Each field is null until assigned, and assigning replaces any earlier
 * handler.
 */
namespace ProgDvbEngine
{
    using System.Runtime.InteropServices;

    public class CI
    {
        public static COnUpdateMenu OnUpdateMenu;
        public static COnStatusText OnStatusText;
        public static COnRequestInput OnRequestInput;

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool OpenMenu(int slot)
        {
            return Module1.Device_CI_OpenMenu(slot);
        }

        public static void CloseMenu(int slot)
        {
            Module1.Device_CI_CloseMenu(slot);
        }

        public delegate void COnRequestInput(int slot, [MarshalAs(UnmanagedType.U1)] bool Blind, int length);

        public delegate void COnStatusText(int slot, ECamSlotStatus state, string text);

        public delegate void COnUpdateMenu(CIMenu menu);
    }
}
