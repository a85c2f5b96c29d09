/*
 * Defines the header that the dialog parameter classes inherit (a dialog id, a size field and a
 * result code) and the enums for dialog ids, registration states and dialog outcomes.
 */
using Microsoft.Win32;
using System.Net.Cache;

namespace ProgDvbEngine
{
	#region структуры для диалогов (пременяются также и для прочих диалогов)

	namespace Dialogs
	{

		/// <summary>
		/// Системные поля для структур в качестве параметров для диалогов  
		/// </summary>
		public class Base
		{
			/// <summary>
			/// A new object starts with no dialog id (idNone) and a success result (rOK) until the
			/// caller sets them.
			/// </summary>
			public EDialogID m_ID = EDialogID.idNone;
			public int m_StructSize;
			public EResult m_Result = EResult.rOK;
		}

		//=================================================================
		//
		//			Структиры для диалогов
		// 
		//=================================================================

		public enum EDialogID
		{
			/// <summary>
			/// The values are explicit and not in declaration order: idIPTVClient is 5 and
			/// idProgMediaClient is 6, and no member has 7. Any conversion from a number must use
			/// these values.
			/// </summary>
			idNone = 0,
			idRegistration = 1,
			idBDA = 2,
			idProxy = 3,
			idInternetGateClient = 4,
			idProgMediaClient = 6,
			idIPTVClient = 5,
			idInternetGateServer = 8
		}

		public enum ERegistrationState
		{
			sIsTrial,
			sIsRegistered,
			sInvalidLicense,
			sInvalidHardwareLicense,
			sNoMoreHwdChanges,
			sLicenseExpired
		}

		public enum EResult
		{
			rOK,
			rOkRequestRestart,
			rParamsNotCorrect
		}
	}
	#endregion
}
