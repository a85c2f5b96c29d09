using System.Collections.Generic;
using Microsoft.Win32;
using System.Net.Cache;
using System.Net;

namespace ProgDvbEngine
{
	namespace Dialogs
	{
		///<summary>
		///	Формат трансляции
		/// <summary>
		public enum EFormat
		{
			/// <summary>
			/// Value 1 is unused; the values are exchanged as numbers.
			/// </summary>
			fTS = 0,
			fASF = 2
		}

		///<summary>
		/// Протокол трансляции
		/// <summary>
		public enum EProtocol
		{
			pUnicast,
			pMulticast,
			pBroadcast
		}

		/// <summary>
		/// Traffic and error counters are filled in for the statistics operation.
		/// </summary>
		public class ProgMediaClient: Base
		{
			///<summary>
			/// что хочет программа - в44 диалог?
			/// <summary>
			public EOperation m_Operation;

			///<summary>
			/// какой формат: ASF или TS?
			/// <summary>
			public EFormat m_Format;

			///<summary>
			/// IP сервера
			/// <summary>
			public IPAddress	m_ServerIP;

			///<summary>
			///  Порт, что еще сказать
			/// <summary>
			public int		m_Port;

			///<summary>
			/// Перечень имеющихся сетевых адаптеров
			/// <summary>
			public List<IPAddress> m_NetworkInterfaces;
		
			///<summary>
			/// индекс текущего адаптера
			/// <summary>
			public int m_Current;

			///<summary>
			/// Количество трафика
			/// <summary>
			public long m_TrafficCount = 0;

			///<summary>
			/// Количество ошибок
			/// <summary>
			public int m_ErrorCount = 0;

			///<summary>
			/// Пароль для настроек сервера
			/// <summary>
			public string m_AdminPassword;

			///<summary>
			/// Обычный пароль
			/// <summary>
			public string m_UserPassword;
		}
	}
}
