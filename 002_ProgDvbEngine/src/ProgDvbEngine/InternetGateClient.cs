using Microsoft.Win32;
using System.Net.Cache;

namespace ProgDvbEngine
{
	namespace Dialogs
	{
		/// <summary>
		/// Login credentials for the gateway client connection.
		/// </summary>
		public class InternetGateClient : Base
		{
			/// <summary>
			/// что хочет программа - в44 диалог?
			/// </summary>
			public EOperation	m_Operation;

			public string	m_Login;

			public string	m_Password;
		};
	}
}
