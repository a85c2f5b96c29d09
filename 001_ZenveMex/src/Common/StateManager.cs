/*
 * Holds application-wide UI state in static fields and moves part of it to and from the ProgTV
 * section of the program's ini file. LoadState reads each value with a default and also consumes
 * two first-start flags, writing each back as false once it has read true. SaveState writes the
 * values back and saves the file. The remaining public flags hold run-time state that SaveState
 * does not write.
 */
using System.Windows;
using ProgDvbNet;
using ZenveMex.ViewModels;

namespace ZenveMex.Common
{
    /// <summary>
    /// Members are stored by name, so renaming one changes the text LoadState has to parse back.
    /// </summary>
    public enum EPGViewMode
    {
        ListViewMode,
        GridViewMode, MagazineViewMode
    }

    public static class StateManager
    {
        /// <summary>
        /// Stays None until LoadState reads the stored name.
        /// </summary>
        public static DynamicContentMode DynamicContentMode = DynamicContentMode.None;

        public static EPGViewMode EPGViewMode;

        public static EMainMenuActionsID LastScreen = EMainMenuActionsID.NONE;

        private static string KEY_NAME = "ProgTV";
        /// <summary>
        /// Looked up on every access, so the ini object held by CMyOptions at call time is the one
        /// used.
        /// </summary>
        private static Tools.NetIniFile Ini { get { return CMyOptions.ProgDVB_Ini; } }

        public struct ImageViewerState
        {
            public string CurrentDirectory;
            public int SelectedIndex;
        }

        public static ImageViewerState ImageViewer;
        public static int EpgScale;

        /// <summary>
        /// синхронная загрузка данных из Ini файла, всего
        /// </summary>
        public static void LoadState()
        {
            // Parses the names SaveState writes with ToString, falling back to None and
            // ListViewMode when no value is stored.
            DynamicContentMode = System.EnumHelper.EnumParse<DynamicContentMode>(
                                  Ini.ReadString(KEY_NAME, "VideoViewer_DynamicContentMode",
                                  DynamicContentMode.None.ToString()));
            EPGViewMode = System.EnumHelper.EnumParse<EPGViewMode>(
                           Ini.ReadString(KEY_NAME, "EpgViewMode", "ListViewMode"));
            ImageViewer.CurrentDirectory = Ini.ReadString(KEY_NAME, "ImageViewer_CurrentDirectory", string.Empty);
            ImageViewer.SelectedIndex = Ini.ReadInt(KEY_NAME, "ImageViewer_SelectedIndex", -1);
            EpgScale = Ini.ReadInt(KEY_NAME, "EpgScale", 30);

            // Reads the flag and writes false straight away, so only the first LoadState against a
            // file without this key sees true.
            bFirstStartOfProgTV = Ini.ReadBool(KEY_NAME, "FirstStartOfProgTV", true);
            if (bFirstStartOfProgTV)
                Ini.WriteBool(KEY_NAME, "FirstStartOfProgTV", false);

            // Uses its own key, FirstStartOfProgTV3, so it can be true on a run where the first
            // flag is already false.
            bFirstStartOfProgTV2 = Ini.ReadBool(KEY_NAME, "FirstStartOfProgTV3", true);
            if (bFirstStartOfProgTV2)
                Ini.WriteBool(KEY_NAME, "FirstStartOfProgTV3", false);
       }

        /// <summary>
        /// нужно ли начинать воспроизводить (надо когда только что запустился ProgTV)
        /// </summary>
        public static bool bFirstChannelOpened = false;
        /// <summary>
        /// при запуске ProgTV не запоминаем начальное состояние, когда DynamicContentMode= пусто
        /// </summary>
        public static bool bFirstStartOfProgTV = true;

        public static bool bFirstStartOfProgTV2 = true;

        public static bool bTvChannelPlayBackMode = false;

        /// <summary>
        /// синхронная запись состояния в Ini файл, всего
        /// </summary>
        public static void SaveState()
        {
            // Menu is never written, so the mode stored before the menu was shown is what the next
            // LoadState reads.
            if (DynamicContentMode != DynamicContentMode.Menu)
                { Ini.WriteString(KEY_NAME, "VideoViewer_DynamicContentMode", DynamicContentMode.ToString()); }
            Ini.WriteString(KEY_NAME, "EpgViewMode", EPGViewMode.ToString());
            Ini.WriteString(KEY_NAME, "ImageViewer_CurrentDirectory", ImageViewer.CurrentDirectory);
            Ini.WriteInt(KEY_NAME, "ImageViewer_SelectedIndex", ImageViewer.SelectedIndex);
            Ini.WriteInt(KEY_NAME, "EpgScale", EpgScale);
            Ini.Save();
        }

        public static bool TestErrorMessageText()
        {
            // Fetches the engine's error text for the dialog parent; empty text shows nothing.
            var txt = EngineErrorReportDialog.GetErrorMessageText(UIApi._m.ActionList_GetDialogParent());
            if (!string.IsNullOrEmpty(txt))
                UserControls.MessageBox.Show(txt, Loc.GetString("MessageBoxCaption_Error"), UserControls.MessageBoxType.Error);
            // Only non-empty text shows the box and returns true.
            return(!string.IsNullOrEmpty(txt));
        }


        public static bool bClosing = false;
    }
}
