using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Microsoft.Win32;

using ProgDvbEngine;

namespace Win.Scheduler
{
	public class SInitParams
	{
		/// <summary>
		/// путь до файла где хранится список 
		/// </summary>
		public String		m_DataPath;
	
		/// <summary>
		/// Picture-in-picture mode switch for the scheduler.
		/// </summary>
		public bool			m_PipMode;
		/// <summary>
		/// режим планировщика смотри ESchedulerMode
		/// </summary>
		public ESchedulerMode		m_Mode;

		/// <summary>
		/// если планировщик использует собственный сервер для обмена события
		/// записи между несколькими экземплярами ProgDVB, имя для входа на сервер
		/// </summary>
		public String		m_Login;

		/// <summary>
		/// если планировщик использует собственный сервер для обмена события
		/// записи между несколькими экземплярами ProgDVB, пароль для входа на сервер
		/// </summary>
		public String		m_Password;

		/// <summary>
		/// Set when the scheduler could not access its data or server.
		/// </summary>
		public bool m_bIsAccessProblem;
	}

	/// <summary>
	/// параметры напоминания
	/// </summary>
	public class SReminderParams
	{
		/// <summary>
		/// идентификатор канала
		/// </summary>
		public BaseTypes.ChannelID	m_ChannelID;

		/// <summary>
		/// текст напоминания
		/// </summary>
		public String		m_Text;

		/// <summary>
		/// заключитеельный для вывода напоминалки
		/// </summary>
		public DateTime m_UtcStartTime;

		/// <summary>
		/// время, когда напоминалка перестает быть актиной
		/// </summary>
		public TimeSpan		m_Duration;
	}

	/// <summary>
	/// тип шага расписания
	/// </summary>
	public enum EType
	{
		/// <summary>
		/// выбрать/установить канал
		/// </summary>
		Command = 1,
		/// <summary>
		/// запись канала в файл
		/// </summary>
		Record = 2,
		/// <summary>
		/// напоминание
		/// </summary>
		Reminder = 3
	}

	/// <summary>
	/// Стадия выполнения  
	/// </summary>
	public enum EStage
	{
		/// <summary>
		/// ни чего заранее не было сделано
		/// </summary>
		NotYetStarted=0,

		// меняется канал

		/// <summary>
		/// после смены(заказа смены канала) канала
		/// </summary>
		ChannelChanged2=2,

		/// <summary>
		/// заключительащий
		/// </summary>
		Completed=5
	}

	/// <summary>
	/// Selects how the list is stored and executed: locally, through the Windows scheduler, or
	/// shared over the network.
	/// </summary>
	public enum ESchedulerMode
	{
		Simple,
		MsScheduler,

		/// <summary>
		/// клиент/сервер, 2 компьютера обмениваются через локальную сеть
		/// </summary>
		Service_Client

	};

	/// <summary>
	/// Повторить начало записи  
	/// </summary>
	public enum EPeriod
	{
		Once,
		EveryDay,
		EveryWeek
	}



	public enum ESetChannelMode
	{

		/// <summary>
		/// Values are shared with the engine's ESetChildChannelMode; the gaps match it, so keep the
		/// numbers the same.
		/// </summary>
		Normal = 0,
		Child = 2,

		/// <summary>
		/// Это будет использоваться в режиме записи,
		/// канал, который в настоящее время 'на виду', должен быть приглушен,
		/// а канал для записи для выбранного устройства приема будет установлен
		/// </summary>
		BackgroundRecord = 3,

		Background2 = 6,

		/// <summary>
		/// Нормальный режим, если отличается new_graph_id/mute
		/// </summary>

		NormalAndMute = 100

		
	}

	/// <summary>
	/// Values 2 and 3 are unused; the numbers must match the engine.
	/// </summary>
	public enum ECommand
	{
		None = 0,
		ChangeChannel = 1,
		PowerOff = 4,
		StandBy = 5,
		Hibernate = 6,
		Exit = 7
	}

	/// <summary>
	/// Negative values are failures, zero means not run yet, and 1 means success.
	/// </summary>
	public enum EError
	{
		MsScheduler = -3,
		Error		= -2,
		None		= 0,
		OK			= 1,

		/// <summary>
		/// была какая-то проблема при установке канала, возможно был не на настройках bdt
		/// </summary>
		SetChannelError	  = -100,

		StartRecordError  = -101,

		StopRecordError	  = -102
	}

	/// <summary>
	/// Список, обеспечивающий работу планировщика
	/// </summary>
	public partial class List
	{
		//- обязательные процедуры -----------------------

		public class CStartRecordParameters
		{
			/// <summary>
			/// The scheduler item ID that started this recording.
			/// </summary>
			public int              m_SchedulerID;
			public ProgDvbEngine.CGraph			m_Graph;

			public BaseTypes.ChannelID		m_ChannelID;

			public string	m_FileName;

			/// <summary>
			/// The time at which the recording should stop.
			/// </summary>
			public DateTime				m_UtcEndOfClip;
			public ECommand                 m_ActionAfterFinish;
		}	

		//========================================================

		#region Callbacks

		//========================================================

		/// <summary>
		/// выполняет запуск процесса записи
		/// </summary>
		public delegate object  CStartRecordEvent( CStartRecordParameters p0 );

		/// <summary>
		/// выполняет команду, смена канала или действие, например Hibernate
		/// </summary>
		public delegate object  CDoCommandEvent(int sched_id, ECommand cmd, String param);

		/// <summary>
		/// запрашивает напоминалку
		/// </summary>
		[return: MarshalAs (UnmanagedType.U1)]
		public delegate Boolean  CDoRemainderEvent(int sched_id, SReminderParams p);
		/// <summary>
		/// смена текущего канала
		/// </summary>
		public delegate ProgDvbEngine.CGraph  CSetChannelEvent( int sched_id, ESetChannelMode mode, BaseTypes.ChannelID id, List<ProgDvbEngine.CProviderParams> diseqItems );

		/// <summary>
		/// Raised when the list contents change so views can reload.
		/// </summary>
		public static System.EventHandler	OnUpdateSchedulerList=null;
		
		public static CDoCommandEvent		OnDoCommand = null;

		public static CSetChannelEvent		OnSetChannel = null;

		public static CStartRecordEvent		OnStartRecord = null;
		
		public delegate void CSimpleEvent();
		public delegate void COnError(EError er);
		public static COnError OnError = null;

		public static CDoRemainderEvent		OnDoRemainder = null;

		#endregion

		//-  -----------------------------------------------
		public static unsafe void Done()
		{
			// The native instance is destroyed once and the handle cleared, so a second call does
			// nothing.
			if ( Module1.dn != null ) 
			{
				Module1.IProgScheduler_DestroyInstance( Module1.dn );
				Module1.dn = null;
			}
		}

		/// <summary>
		/// на какое-то время освободить удерживаемый механизмом синхронизации замок
		/// </summary>
		public static void LeaveControl() { Module1.IProgScheduler_LeaveControl(); }

		//- the items, through the scheduler instance's methods (ProgScheduler.IProgScheduler) ---

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] unsafe delegate int DAddItem( ProgScheduler.IProgScheduler* s, SItem* item );
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.U1)] unsafe delegate bool DDeleteItem( ProgScheduler.IProgScheduler* s, int id );
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] unsafe delegate int DGetItems( ProgScheduler.IProgScheduler* s, SItem* items, int max );

		static unsafe T Method<T>( int slot ) { return Marshal.GetDelegateForFunctionPointer<T>( Module1.dn->vtbl[slot] ); }

		/// <summary>
		/// Hands a new item to the scheduler, which gives it its id (set in item). False when the
		/// scheduler refuses it or is not running. The owner is the window a message would belong to.
		/// </summary>
		public static bool Add( System.Windows.Forms.IWin32Window owner, Item item )
		{
			int id = Put( item );
			if ( id != 0 ) item.m_ID = id;
			return id != 0;
		}

		/// <summary>
		/// Writes an edited item over the scheduler's item with its id.
		/// </summary>
		public static void SetItemAfterEdit( Item item ) { Put( item ); }

		static unsafe int Put( Item item )
		{
			if ( Module1.dn == null ) return 0;
			SItem it = default(SItem);
			item.ToUnmanaged( &it );
			return Method<DAddItem>( ProgScheduler.IProgScheduler.AddItem )( Module1.dn, &it );
		}

		/// <summary>
		/// Deletes the scheduler's item with the item's id.
		/// </summary>
		public static unsafe void Remove( Item item )
		{
			if ( Module1.dn != null ) Method<DDeleteItem>( ProgScheduler.IProgScheduler.DeleteItem )( Module1.dn, item.m_ID );
		}

		/// <summary>
		/// The scheduler's items, read afresh; empty when the scheduler is not running.
		/// </summary>
		public static unsafe List<Item> GetList()
		{
			List<Item> list = new List<Item>();
			if ( Module1.dn == null ) return list;
			DGetItems getItems = Method<DGetItems>( ProgScheduler.IProgScheduler.GetItems );
			SItem[] items = new SItem[getItems( Module1.dn, null, 0 )];
			fixed ( SItem* p = items )
			{
				int count = Math.Min( items.Length, getItems( Module1.dn, p, items.Length ) );
				for ( int n = 0; n < count; n++ )
				{
					bool ok;
					Item it = new Item( &p[n], &ok );
					if ( ok ) list.Add( it );
				}
			}
			return list;
		}


	}

}
