using System.Collections.Generic;
using Microsoft.Win32;
using System.Net.Cache;
using System.Net;

namespace ProgDvbEngine
{
	namespace Dialogs
	{
		/// <summary>
		/// Tells the dialog owner whether the dialog, the statistics, or an account action is being
		/// asked for.
		/// </summary>
		public enum EOperation
		{
			oGetDialog,
			oGetStatistic,
			oCreateAcount,
			oCheckAccount
		}

		/// <summary>
		/// The numbers are exchanged with the engine; do not reorder them.
		/// </summary>
		public enum EIptvRtpMode
		{
			/// <summary>
			/// Auto is 0, so a zero-initialised value means automatic mode.
			/// </summary>
			Enabled		= 1,
			Disabled	= 2,
			Auto		= 0
		}

		///<summary>
		/// параметры IPTV клиента<br/>
		/// <summary>
		public class IPTVClient: Base
		{
			///<summary>
			/// что хочет программа - в44 диалог?
			/// <summary>
			public EOperation m_Operation;

			///<summary>
			/// Перечень имеющихся сетевых адаптеров
			/// <summary>
			public List<IPAddress> m_NetworkInterfaces;
		
			///<summary>
			/// индекс текущего адаптера
			/// <summary>
			public int m_Current;

			///<summary>
			/// Читать SDT
			/// <summary>
			public bool m_bSDTParse2;

			///<summary>
			/// Читать EIT
			/// <summary>
			public bool m_bEITParse;

			///<summary>
			///	устанавливать соединение по прокси<br/>
			/// <summary>
			public bool m_bUseProxy;

			///<summary>
			///	адрес прокси сервера<br/>
			/// <summary>
			public  string m_ProxyHost;

			///<summary>
			///	порт прокси сервера<br/>
			/// <summary>
			public  int m_ProxyPort;

			///<summary>
			///	обработка протокола rtsp<br/>
			/// <summary>
			public  EIptvRtpMode m_RtpMode;

			///<summary>
			///	Использованный трафик<br/>
			/// <summary>
			public  long m_TrafficCount;
	
			///<summary>
			///	Кол-во ошибок<br/>
			/// <summary>
			public  int m_ErrorCount;

			///<summary>
			///	Включен rtsp клиент?<br/>
			/// <summary>
			public bool m_bRtpEnabled;
		}
	}
}
