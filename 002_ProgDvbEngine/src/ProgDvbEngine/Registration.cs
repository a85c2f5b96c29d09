using Microsoft.Win32;
using System.Net.Cache;

namespace ProgDvbEngine
{
	namespace Dialogs
	{
		/// <summary>
		/// The state says which of the remaining fields matter, for example m_TrialDays for a
		/// trial.
		/// </summary>
		public class Registration: Base
		{
			///<summary>
			///  Внутренний статус регистрации  
			/// <summary>
			public ERegistrationState m_State;

			///<summary>
			/// Тип лицензии глобал идентификатор
			/// <summary>
			public ELicenceType m_LicenceType;

			///<summary>
			/// оставшееся кол-во триал дней
			/// <summary>
			public int m_TrialDays;
		
			///<summary>
			/// Имя, для которого зарегистрирована программа  
			/// <summary>
			public string m_Name;

			/// <summary>
			/// Уникальный идентификатор компьютера, который используется в регистрации
			/// формат GUID
			/// </summary>
			public string m_HardwareID;

			///<summary>
			/// Ключ регистрации
			/// <summary>
			public string m_Key;

			///<summary>
			/// опросить имя
			/// <summary>
			public bool m_bRequestName;
		}
	}
}
