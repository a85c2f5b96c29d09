/*
 * Result codes for mosaic operations; OK is 0, the default value.
 */
namespace ProgDvbEngine
{
    public class Mosaic
    {
        public enum EResult
        {
            Error = 1,
            Impossible = 3,
            Crypted = 2,
            OK = 0
        }
    }
}
