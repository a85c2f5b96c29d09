/*
 * Destroys the native window once; clearing the handle makes later calls skip it.
 */
namespace ProgDvbEngine
{
	public partial class CProgDvbCommandWindow
	{
		protected virtual unsafe void Dispose(bool disposing)
		{
			if (m_hHwnd != null)
			{
				Module1.DestroyWindow(m_hHwnd);
				m_hHwnd = null;
			}
		}
	}
}
