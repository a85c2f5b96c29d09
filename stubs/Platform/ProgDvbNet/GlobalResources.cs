// Stand-in for the platform's global resources: the engine's about/registration record (licence
// not activated, not registered), the channel tree images, the region and the last signal state.
using System.Globalization;
using System.Windows.Forms;
using ProgDvbEngine;

namespace ProgDvbNet
{
	public static class GlobalResources
	{
		public static readonly CAboutEngine m_AboutEngine = new CAboutEngine
		{
			m_ExtName = "",
			m_bRelease = true,
			m_RegistrationState = ERegistrationState.InvalidKey,
			m_LicenceType = ELicenceType.Freeware,
			m_bProgTvActived = false,
			m_bProgDVBActived = false,
		};

		public static ImageList m_ChannelTreeImageList;
		public static RegionInfo m_OrigenalRegion;
		public static CSignalInfo m_SignalInfo;

		public static string GetRegistrationStatus(bool longText)
		{
			return Loc.GetString("Not registered");
		}

		public static string Int64SizeToMBytesString(long size)
		{
			return Tools.MyStrings.Int64SizeToMBytesString(size);
		}

		public static string MyInt64SizeToString(long megabytes)
		{
			return megabytes.ToString("N0", CultureInfo.CurrentCulture) + " " + Loc.GetString("MBytes");
		}
	}
}
