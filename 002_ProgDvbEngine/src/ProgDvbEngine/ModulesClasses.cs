/*
 * Managed copies of engine module records. CModuleInfo reads a native TModuleInfo at fixed
 * offsets, and CModuleID names a module by class and string ID. GetModuleID uses the module's file
 * name as that ID, so modules are told apart by file name and class.
 */
namespace ProgDvbEngine
{
    public class CModuleID
    {
        public string m_ID;
        public EModuleClass m_Type;

        /// <summary>
        /// Reads the UTF-16 ID from offset 0 and the class as an i32 at 400.
        /// </summary>
        internal unsafe CModuleID(TModuleInfo.ID* c)
        {
            this.m_Type = (EModuleClass) (*((int*) (((byte*) c) + 400)));
            this.m_ID = new string((char*) c);
        }

        public CModuleID()
        {
            this.m_ID = null;
            this.m_Type = EModuleClass.None;
        }
    }

    public class CModuleInfo
    {
        public EModuleClass m_Type;
        public string m_Name;
        public string m_FileName;
        public int m_Version;
        public int m_ApiVersion;
        public bool m_bEnabled;
        public bool m_bDialogExists;

        public CModuleID GetModuleID()
        {
            CModuleID id = new CModuleID();
            id.m_Type = this.m_Type;
            id.m_ID = this.m_FileName;
            return id;
        }

        /// <summary>
        /// Layout: i32 class at 0, name at 4, file name at 404, i32 version at 804 and API version
        /// at 808, then one byte each for enabled at 812 and dialog present at 813; a nonzero byte
        /// reads as true.
        /// </summary>
        public unsafe CModuleInfo(TModuleInfo* info)
        {
            this.m_Name = new string((char*) (((byte*) info) + 4));
            this.m_FileName = new string((char*) (((byte*) info) + 404));
            this.m_Version = *((int*) (((byte*) info) + 804));
            this.m_ApiVersion = *((int*) (((byte*) info) + 808));
            this.m_bEnabled = *(((byte*) info) + 812) != 0;
            this.m_Type = (EModuleClass) (*((int*) info));
            this.m_bDialogExists = *(((byte*) info) + 813) != 0;
        }
    }

    public class Modules
    {
    }
}
