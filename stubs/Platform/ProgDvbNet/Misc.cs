// Stand-ins for small platform helpers: the log settings and the programme guide helper.
using System.IO;
using ChList;

namespace ProgDvbNet
{
	public static class MyDebug
	{
		public static string GetLogsDirectory()
		{
			return Path.Combine(CMyOptions.GetApplicationDataPath(), "Logs");
		}

		public static bool IsLogsEnabled()
		{
			return CMyOptions.ProgDVB_Ini.ReadBool("Options", "Logs", false);
		}
	}

	public static class EpgHelper
	{
		public static EPG.Data.EpgDataStorage MainStorage { get { return EPG.EpgInstance.MainStorage; } }

		public static EPG.UI.EPGChannelListHelperParams MakeEPGChannelListHelperParams(ChannelTree tree)
		{
			return new EPG.UI.EPGChannelListHelperParams { m_Tree = tree };
		}
	}
}
