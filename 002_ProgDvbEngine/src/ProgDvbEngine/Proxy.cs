using Microsoft.Win32;
using System.Net.Cache;

namespace ProgDvbEngine
{
	namespace Dialogs
	{

		///<summary>
		/// параметры прокси сервера. правда только при передаче данных через Интернет версий ProgDVB  
		/// <summary>
		public class Proxy: Base
		{
			///<summary>
			///	истина если прокси сервер задействован<br/>
			/// <summary>
			public bool m_bEnabled;

			///<summary>
			///	Адрес прокси сервера<br/>
			/// <summary>
			public string m_Host;

			///<summary>
			/// Номер порта на прокси сервере<br/>
			/// <summary>
			public int m_Port;
		
			///<summary>
			/// Требуется ли авторизация<br/>
			/// <summary>
			public bool m_bAuthenticationEnabled;
		
			///<summary>
			/// Логин<br/>
			/// <summary>
			public string m_Login;

			///<summary>
			/// Пароль<br/>
			/// <summary>
			public string m_Password;
		}
	}
}
