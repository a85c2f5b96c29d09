/*
 * Identifies a filter by two 64-bit halves; Compare returns true only when both halves match those
 * of the other value.
 */
using Microsoft.VisualC;
using System.Runtime.InteropServices;

namespace ProgDvbEngine
{
	public struct CDsFilterID
	{
		internal ulong m_IDLo;

        internal ulong m_IDHi;

        [return: MarshalAs(UnmanagedType.U1)]
		public bool Compare(CDsFilterID c)
		{
			bool result;
			if (c.m_IDLo == this.m_IDLo && c.m_IDHi == this.m_IDHi)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}
	}
}
