// Stand-in for the platform's localization: looks keys up in the plain key=text table Loc.txt
// (shipped in this assembly); a key that is not in the table is given back as it is.
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace ProgDvbNet
{
	public static class Loc
	{
		static Dictionary<string, string> m_Table;

		/// <summary>
		/// The table is in English only, so the assembly and the UI culture do not choose anything.
		/// </summary>
		public static void Init(Assembly assembly)
		{
			Table();
		}

		static Dictionary<string, string> Table()
		{
			if (m_Table != null)
				return m_Table;
			m_Table = new Dictionary<string, string>();
			using (Stream s = typeof(Loc).Assembly.GetManifestResourceStream("ProgDvbNet.Loc.txt"))
			using (StreamReader r = new StreamReader(s))
			{
				string line;
				while ((line = r.ReadLine()) != null)
					if (!line.StartsWith("#") && line.IndexOf('=') > 0)
						m_Table[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
			}
			return m_Table;
		}

		public static string GetString(string key)
		{
			string text;
			return key != null && Table().TryGetValue(key, out text) ? text : key;
		}

		public static string GetWpfString(string key)
		{
			return GetString(key);
		}

		/// <summary>
		/// The engine's audio format text is shown as it comes.
		/// </summary>
		public static string LocalizationOfAudioInformation(string audioFormat)
		{
			return audioFormat ?? "";
		}
	}
}
