// Stand-in for the platform's customization (branding and options password): it gives back the
// name the UI sets, the texts kept in the INI file's [Customization] section, and asks the UI's
// password prompt when that section holds an options password.
using System;
using BaseTypes;
using Tools;

namespace ProgDvbNet
{
	public class Customization
	{
		public enum EStrings
		{
			Author, EMail, Site,
			esAuthor = Author, esEMail = EMail, esSite = Site,
		}

		public static readonly Customization _m = new Customization();

		public string ApplicationName = "";
		Func<string, string, string> m_AskPassword;
		NetIniFile m_Ini;

		public void Init(Func<string, string, string> askPassword, NetIniFile ini)
		{
			m_AskPassword = askPassword;
			m_Ini = ini;
		}

		public string GetString(EStrings id, string def)
		{
			return m_Ini == null ? def : m_Ini.ReadString("Customization", id.ToString(), def);
		}

		public bool IsAccessToOptions()
		{
			string password = m_Ini == null ? "" : m_Ini.ReadString("Customization", "OptionsPassword", "");
			return password == "" || (m_AskPassword != null && m_AskPassword(ApplicationName, "") == password);
		}

		/// <summary>
		/// No customization changes the channel before it is opened.
		/// </summary>
		public void BeforeSetChannel(ref Channel ch)
		{
		}
	}
}
