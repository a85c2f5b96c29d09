/*
 * Turns the engine's plugins menu into a CPluginMenuItem tree and sends menu clicks back by ID.
 */
namespace ProgDvbEngine
{
    public partial class CPluginMenuItem
    {
        public string m_Capttion;
        public bool m_bChecked;
        public bool m_bDefault;
        public bool m_bSeparator;
        public bool m_bDisabled;
        public bool m_bGrayed;
        public int m_ID;
        public CPluginMenuItem[] m_SubItems;
        public static string NoPluginsCaption = "No plugins";

        public static unsafe CPluginMenuItem GetPluginsMenuTree()
        {
            HMENU__* menu = Module1.Engine_GetPluginsMenu();
            // When the engine has no menu this returns null, not an empty item, so callers must
            // check for it.
            if (menu == null)
            {
                return null;
            }
            CPluginMenuItem item = new CPluginMenuItem();
            item.FromHMenu(menu);
            return item;
        }

        public static void MenuClick(int id)
        {
            // m_ShowWindowCounter is raised by one only for the length of the send;
            // Debug.ShowFilerManagerTree uses the same bracket around its call.
            Engine.m_ShowWindowCounter++;
            Module1.Engine_SendModuleMessage(0x111, (uint) id, 0);
            Engine.m_ShowWindowCounter--;
        }
    }
}
