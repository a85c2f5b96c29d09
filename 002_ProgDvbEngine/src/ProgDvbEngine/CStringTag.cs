/*
 * Pairs a display name with an opaque pointer-sized tag value.
 */
namespace ProgDvbEngine
{
    using System;

    public class CStringTag
    {
        public string m_Name;
        public IntPtr m_Tag;
    }
}
