/*
 * Builds a CGraphDescription from a native graph enumeration item. The list class holds such
 * descriptions together with the current graph, the main display rectangle and the maximum graph
 * count.
 */
namespace ProgDvbEngine
{
    using BaseTypes;
    using System.Drawing;

    public partial class CGraphDescription
    {
        public CGraph m_ID;
        public string m_Caption;
        public EType m_Type;
        public ChannelID m_ChannelID;

        /// <summary>
        /// Layout: i32 type code at 0, i32 graph number at 4, UTF-16 caption at 8, ChannelID at
        /// 0x7d8.
        /// </summary>
        internal unsafe CGraphDescription(TEnumGraphDesctiptions.TItem* it)
        {
            // Setting Blank before the switch makes any code outside 0–6 read as Blank, so 7 or -1
            // both give Blank. Codes 0–6 map to the enum member with the same value.
            this.m_Type = EType.Blank;
            switch (*((int*) it))
            {
                case 0:
                    this.m_Type = EType.Blank;
                    break;

                case 1:
                    this.m_Type = EType.File;
                    break;

                case 2:
                    this.m_Type = EType.FileTs;
                    break;

                case 3:
                    this.m_Type = EType.Hardmode;
                    break;

                case 4:
                    this.m_Type = EType.DsChannel;
                    break;

                case 5:
                    this.m_Type = EType.BackgroundRecord;
                    break;

                case 6:
                    this.m_Type = EType.Background2;
                    break;
            }
            this.m_ID = new CGraph(*((int*)(((byte*) it) + 4)));
            this.m_Caption = new string((char*)(((byte*) it) + 8));
            ChannelID id = new ChannelID((void*)(((byte*) it) + 0x7d8));
            this.m_ChannelID = id;
        }

        public enum EType
        {
            File = 1,
            Background2 = 6,
            BackgroundRecord = 5,
            DsChannel = 4,
            Hardmode = 3,
            FileTs = 2,
            Blank = 0
        }
    }

    public class CGraphDescriptionList
    {
        public CGraph m_CurrentGraph;
        public Rectangle m_MainDisplay;
        public CGraphDescription[] m_List;
        public int m_MaxGraphsCount;
    }
}
