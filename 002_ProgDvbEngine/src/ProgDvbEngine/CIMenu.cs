/*
 * Copies a native SCIMenu record into managed strings: a menu flag byte at 0x11, the header at
 * 0x12, the sub-header at 530, the bottom line at 0x412, and items as 512-byte UTF-16 slots
 * starting at 0x612.
 */
namespace ProgDvbEngine
{
    using System.Collections;

    public class CIMenu
    {
        public bool m_bIsMenu;
        public string m_Header;
        public string m_SubHeader;
        public string m_ButtomLine;
        public ArrayList m_Items;

        internal unsafe CIMenu(SCIMenu* c)
        {
            this.m_bIsMenu = *(((byte*) c) + 0x11) != 0;
            this.m_Header = new string((char*) (((byte*) c) + 0x12));
            this.m_SubHeader = new string((char*) (((byte*) c) + 530));
            this.m_ButtomLine = new string((char*) (((byte*) c) + 0x412));
            this.m_Items = new ArrayList();
            // The item count at 0x6a14 is tested before the do-while, so a count of 0 or below
            // leaves m_Items empty; a count of 3 reads slots at 0x612, 0x812 and 0xa12.
            if (0 < *((int*) (((byte*) c) + 0x6a14)))
            {
                byte* scimenuPtr = ((byte*) c) + 0x612;
                int num = 0;
                do
                {
                    this.m_Items.Add(new string((char*) scimenuPtr));
                    num++;
                    scimenuPtr += 0x200;
                }
                while (num < *((int*) (((byte*) c) + 0x6a14)));
            }
        }
    }
}
