/*
 * Builds a tree of plugin menu items from a Win32 menu, reading each item by its position with
 * GetMenuItemInfoW and calling itself for every submenu.
 */
namespace ProgDvbEngine
{
    public partial class CPluginMenuItem
    {
        /// <summary>
        /// Fills the sub-items from a Win32 menu, one level per submenu.
        /// </summary>
        internal unsafe void FromHMenu(HMENU__* menu)
        {
            int count = Module1.GetMenuItemCount(menu);
            // GetMenuItemCount returns -1 on failure, which gives an empty array.
            m_SubItems = new CPluginMenuItem[count < 0 ? 0 : count];
            char* text = stackalloc char[256];
            for (int i = 0; i < m_SubItems.Length; i++)
            {
                tagMENUITEMINFOW mi = new tagMENUITEMINFOW();
                mi.cbSize = (uint)sizeof(tagMENUITEMINFOW);
                // MIIM_STATE | MIIM_ID | MIIM_SUBMENU | MIIM_STRING | MIIM_FTYPE
                mi.fMask = 0x1 | 0x2 | 0x4 | 0x40 | 0x100;
                mi.dwTypeData = text;
                // cch is reset on each pass because GetMenuItemInfoW overwrites it with the length
                // of the text it returned.
                mi.cch = 256;
                text[0] = '\0';
                CPluginMenuItem item = new CPluginMenuItem();
                // The 1 selects lookup by position. When the call fails, the item keeps its
                // defaults but still takes its slot, so indexes stay equal to menu positions.
                if (Module1.GetMenuItemInfoW(menu, (uint)i, 1, &mi) != 0)
                {
                    item.m_Capttion = new string(text);
                    item.m_ID = (int)mi.wID;
                    item.m_bSeparator = (mi.fType & 0x800) != 0;
                    item.m_bGrayed = (mi.fState & 0x1) != 0;
                    item.m_bDisabled = (mi.fState & 0x2) != 0;
                    item.m_bChecked = (mi.fState & 0x8) != 0;
                    item.m_bDefault = (mi.fState & 0x1000) != 0;
                    if (mi.hSubMenu != null) item.FromHMenu(mi.hSubMenu);
                }
                m_SubItems[i] = item;
            }
        }
    }
}
