namespace ProgDvbEngine
{
    public partial class Teletext
    {
        private static int m_EnableCounter = 0;
        public static COnPageUpdated OnPageUpdated;

        public static int GetPsevdoCodepage()
        {
            // Fixed value, not a real code page number.
            return 0xa500;
        }

        public delegate void COnPageUpdated(int page, int subpage, int count);

        /// <summary>
        /// Numeric values are the engine's code page indexes; keep them unchanged.
        /// </summary>
        public enum ECodePage
        {
            Arabic = 15,
            Turkish = 14,
            Swedish = 13,
            Slovak = 12,
            Russian = 11,
            Romaian = 10,
            Portuguese = 9,
            Polish = 8,
            Lithuanian = 7,
            Italian = 6,
            German = 5,
            French = 4,
            Estonian = 3,
            Danish = 2,
            Czech = 1,
            Unknow = 0
        }
    }
}
