// Stand-in for the platform's channel logo store: no logos are kept, so a channel has none.
using System.Windows.Media.Imaging;
using BaseTypes;

namespace CommonWin32
{
	public class ChLogosBase
	{
		public static readonly ChLogosBase _m = new ChLogosBase();

		public BitmapImage GetLogoEx(Channel ch)
		{
			return null;
		}
	}
}
