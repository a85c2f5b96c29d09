/*
 * Holds a DVB flag and stream entries, each limited to 0–255.
 */
namespace ProgDvbEngine
{
    using System.Collections.Generic;

    public class CMisInfo
    {
        public bool m_bIsDVB;
        public List<byte> m_Streams;
    }
}
