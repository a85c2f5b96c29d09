/*
 * Teletext helpers: a static page-update callback field, a fixed pseudo code page number, and the
 * code page enum with its alias names.
 */
namespace ProgDvbEngine
{
    public partial class Teletext
    {
        private static int m_EnableCounter = 0;
        /// <summary>
        /// Null until assigned; assigning replaces any earlier handler.
        /// </summary>
        public static COnPageUpdated OnPageUpdated;

        public static int GetPsevdoCodepage()
        {
            // Always returns the same constant; it is not derived from any ECodePage member.
            return 0xa500;
        }

        public delegate void COnPageUpdated(int page, int subpage, int count);

        /// <summary>
        /// Each name ending in Enc equals a base member's value, so ToString on such a value may
        /// print either name, and a switch cannot list both names as separate cases. Unknow is 0,
        /// the default value.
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
            Unknow = 0,

            // The teletext screen's names for the same code pages. Its menu shows Swedish for
            // Finnish/Hungarian and Slovak for Serbian/Croatian/Slovenian.
            ArabicEnc = Arabic,
            CzechSlovakEnc = Czech,
            DanishNorwegianEnc = Danish,
            EstonianEnc = Estonian,
            FinnishHungarianEnc = Swedish,
            FrenchEnc = French,
            GermanEnc = German,
            ItalianEnc = Italian,
            LithuanianEnc = Lithuanian,
            PolishEnc = Polish,
            PortugueseEnc = Portuguese,
            RomanianEnc = Romaian,
            RussianBulgarianEnc = Russian,
            SerbianCroatianSlovenianEnc = Slovak,
            TurkishEnc = Turkish,
            UnknownEnc = Unknow
        }
    }
}
