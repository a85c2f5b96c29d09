using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Microsoft.Win32;
using ProgDvbEngine;

namespace Win.Scheduler
{
	/// <summary>
	/// элемент списка планировщика в формате движка
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	internal unsafe struct SItem
	{
		/// <summary>
		/// тип того, что в списке планировщика  
		/// </summary>
		[FieldOffset(0)] public int			m_Type;

		/// <summary>
		/// идентификатор позиции списка планировчика  
		/// </summary>
		[FieldOffset(4)] public int			m_ID;

		/// <summary>
		/// смотри EStage
		/// </summary>
		[FieldOffset(8)] public int			m_Stage;

		/// <summary>
		/// время старта
		/// </summary>
		[FieldOffset(12)] public TDateTime		m_UtcStartTime;
		/// <summary>
		/// продолжительность
		/// </summary>
		[FieldOffset(20)] public long		m_Duration;

		/// <summary>
		/// общее наименование
		/// </summary>
		[FieldOffset(28)] public fixed char		m_Name[2000];

		/// <summary>
		/// для записи TV или TS в файл
		/// </summary>
		[FieldOffset(4028)] public fixed char		m_FileName[1000];

		/// <summary>
		/// действие, которое выполняется в конце записи
		/// смотри ECommand
		/// </summary>
		[FieldOffset(6028)] public int m_FinishCommand;

		/// <summary>
		/// смотри SetChannelType
		/// </summary>
		[FieldOffset(6036)] public int m_SetChannelType;

		//=-------- для записи  -----------------------------------/

		/// <summary>
		/// идентификатор канала
		/// </summary>
		[FieldOffset(6040)] public fixed byte	m_ChannelID[32];

		/// <summary>
		/// количество параметров DiSEqC
		/// </summary>
		[FieldOffset(6072)] public int m_DiseqTreeItemsCount;

		/// <summary>
		/// параметры DiSEqC
		/// </summary>
		[FieldOffset(6076)] public fixed byte m_DiseqTreeItems[560];

		/// <summary>
		/// идентификатор для Microsoft Scheduler
		/// </summary>
		[FieldOffset(6636)] public fixed char	m_MsSchedulerID[100];

		/// <summary>
		/// Повторяется ли этот элемент и как
		/// </summary>
		[FieldOffset(6836)] public int m_Period;

		/// <summary>
		/// В каком месяце/дне нажан CheckBox повторения
		/// </summary>
		[FieldOffset(6840)] public fixed char	m_PeriodDays[32];

		/// <summary>
		/// дата окончания периодического повторени
		/// </summary>
		[FieldOffset(6904)] public TDateTime		m_UtcEndPeriodDateTime;

		/// <summary>
		/// дата последнего старта
		/// </summary>
		[FieldOffset(6920)] public TDateTime		m_UtcLastExecute;

		/// <summary>
		/// результат изменения канала
		/// </summary>
		[FieldOffset(6928)] public int m_LastExecuteResult;

		/// <summary>
		/// дата следующего старта
		/// </summary>
		[FieldOffset(6932)] public TDateTime		m_UtcNextExecute;

		/// <summary>
		/// Отключен
		/// </summary>
		[FieldOffset(6940)] public byte	m_bDisabled;
	};

	//=================================================================

	/// <summary>
	/// параметры элемента списка 
	/// </summary>
	public class Item
	{
		//=================================================================

		#region Public_fields

		public EType m_Type;
		/// <summary>
		/// Zero means "no ID yet"; GetIDAsString then returns an empty string.
		/// </summary>
		public int m_ID;
		public EStage m_Stage;
		public DateTime m_UtcStartTime;
		public TimeSpan m_Duration;
		public string m_Name;

		public string m_FileName;
		public ECommand m_FinishCommand;
		public BaseTypes.ChannelID m_ChannelID;
		public List<CProviderParams> m_DiseqTreeItems;
		public ESetChannelMode m_SetChannelType;
		public string m_MsSchedulerID;
		public EPeriod m_Period;

		/// <summary>
		/// Null means no repeat days; otherwise each entry is a day index decoded from the native
		/// letters.
		/// </summary>
		public int[] m_PeriodDays=null;

		public DateTime m_UtcEndPeriodDateTime;
		public DateTime m_UtcNextExecute;
		public DateTime m_UtcLastExecute;
		public EError m_LastExecuteResult;
		public bool m_bDisabled;

		#endregion

		//==========================================================
		
		// создание 

		unsafe internal Item( SItem *it, bool *ok ) { m_DiseqTreeItems = new List<CProviderParams>(); FromUnmanaged( it, ok ); }

		//=================================================================

		public Item( EType type, DateTime start )
		{
			m_ID = 0;
			m_Type = type;
			m_Stage = EStage.NotYetStarted;
			m_UtcStartTime = start;
			// A new item starts with zero duration and channel SID 0 until the caller fills them
			// in.
			TimeSpan ts = TimeSpan.FromTicks(0);
			m_Duration = ts;
			m_ChannelID.m_SID = 0;
			m_DiseqTreeItems = new List<CProviderParams>();
			m_FinishCommand = ECommand.None;
			m_FileName		= "";
			// The name and scheduler ID start as null, while the file name starts empty.
			m_Name          = null;
			m_MsSchedulerID = null;
			m_SetChannelType = ESetChannelMode.Normal;

			m_Period = EPeriod.Once;
			m_UtcEndPeriodDateTime = DateTime.MinValue;
			m_PeriodDays = null;
		}

		//----------------------------------------

		public Item( DateTime start, TimeSpan duration, BaseTypes.ChannelID channel, string caption, string file_name )
		{
			m_ID			= 0;
			m_Type			= EType.Record;
			m_Stage			= EStage.NotYetStarted;
			m_UtcStartTime  = start;
			m_Duration		= duration;
			m_ChannelID		= channel;
			m_DiseqTreeItems = new List<CProviderParams>();
			m_FinishCommand = ECommand.None;
			m_FileName		= file_name;
			m_Name          = caption;
			m_MsSchedulerID = null;
			m_SetChannelType = ESetChannelMode.Normal;

			m_Period = EPeriod.Once;
			m_UtcEndPeriodDateTime = DateTime.MinValue;
			m_PeriodDays = null;
		}

		//----------------------------------------

		public void Assing ( Item sr )
		{
			m_UtcStartTime = sr.m_UtcStartTime;
			m_Duration = sr.m_Duration;

			m_ChannelID = sr.m_ChannelID;

			// The DiSEqC list and period day array are shared by reference with the source, so
			// later edits to one show in the other.
			m_DiseqTreeItems = sr.m_DiseqTreeItems;
			m_FinishCommand = sr.m_FinishCommand;
			m_FileName = sr.m_FileName;
			m_Name = sr.m_Name;
			m_SetChannelType = sr.m_SetChannelType;

			m_Period = sr.m_Period;
			m_UtcEndPeriodDateTime = sr.m_UtcEndPeriodDateTime;
			m_PeriodDays = sr.m_PeriodDays;

			m_bDisabled = sr.m_bDisabled;
		}

		//----------------------------------------

		public string GetIDAsString()
		{
			int s = m_ID;
			if ( s == 0 ) return string.Empty; // no ID

			return String.Format( "#{0}", s );
		}

		//----------------------------------------

		unsafe internal void FromUnmanaged( SItem *it, bool *ok )
		{
			*ok = false;
			try
			{
				m_ID = it->m_ID;

				m_Type = (EType)it->m_Type;
				m_Stage = (EStage)it->m_Stage;
				// The engine's UTC field is converted to local time, although the managed field
				// name says Utc.
				m_UtcStartTime = Module1.GetLocalTimeFromEngineFormat( it->m_UtcStartTime );
				// The native duration is taken as .NET ticks (100 ns units).
				m_Duration = TimeSpan.FromTicks( it->m_Duration );

				// Fixed char buffers are read up to the first zero, which the native side must
				// supply within the buffer.
				m_Name = new string(it->m_Name);

				m_ChannelID = new BaseTypes.ChannelID( it->m_ChannelID );

				m_DiseqTreeItems.Clear();
				TProviderParams* items = (TProviderParams*)it->m_DiseqTreeItems;
				// The count comes from native data and is not bounded here; it must fit in the
				// 560-byte buffer.
				for ( int n = 0; n < it->m_DiseqTreeItemsCount; n++ )
					m_DiseqTreeItems.Add( new CProviderParams( &items[n] ) );

				m_MsSchedulerID = new string( it->m_MsSchedulerID );

				m_FileName = new string( it->m_FileName );
				m_FinishCommand = (ECommand)it->m_FinishCommand;

				m_SetChannelType = (ESetChannelMode)it->m_SetChannelType;

				m_Period = (EPeriod)it->m_Period;

				m_PeriodDays = null;
				// No end of repetition is written as day 0 (DateTime.MinValue); it is read back as such.
				m_UtcEndPeriodDateTime = it->m_UtcEndPeriodDateTime.m_Value == 0 ? DateTime.MinValue : Module1.GetLocalTimeFromEngineFormat( it->m_UtcEndPeriodDateTime );

				// Repeat days are stored as letters from 'a'; for example "ace" gives the indices
				// 0, 2 and 4.
				if ( it->m_PeriodDays[0] != 0 )
				{
					char* p = it->m_PeriodDays;
					char* a = p;
					while ( *p != 0 ) p++;
					int u = (int)(p - a);
					m_PeriodDays = new int [u];
					for ( int n = 0; n < m_PeriodDays.Length; n++ ) m_PeriodDays[n] = it->m_PeriodDays[n]-'a';
				}

				m_UtcLastExecute = Module1.GetLocalTimeFromEngineFormat( it->m_UtcLastExecute );
				m_UtcNextExecute = Module1.GetLocalTimeFromEngineFormat( it->m_UtcNextExecute );
				m_LastExecuteResult = (EError)it->m_LastExecuteResult;

				m_bDisabled = it->m_bDisabled != 0;

				*ok = true;
			}
			catch
			{
			}
		}

		//----------------------------------------

		/// <summary>
		/// The reverse of FromUnmanaged: writes every field it reads into it, which the caller
		/// zeroes. Times go to the engine's UTC; strings and lists are cut to their buffers.
		/// </summary>
		unsafe internal void ToUnmanaged( SItem *it )
		{
			it->m_ID = m_ID;
			it->m_Type = (int)m_Type;
			it->m_Stage = (int)m_Stage;
			it->m_UtcStartTime = ToEngineFormat( m_UtcStartTime );
			it->m_Duration = m_Duration.Ticks;
			WriteText( it->m_Name, 2000, m_Name );

			m_ChannelID.ToEngineFormat( it->m_ChannelID );

			TProviderParams* items = (TProviderParams*)it->m_DiseqTreeItems;
			it->m_DiseqTreeItemsCount = Math.Min( m_DiseqTreeItems.Count, 5 );
			for ( int n = 0; n < it->m_DiseqTreeItemsCount; n++ )
				m_DiseqTreeItems[n].ToEngineFormat( &items[n] );

			WriteText( it->m_MsSchedulerID, 100, m_MsSchedulerID );
			WriteText( it->m_FileName, 1000, m_FileName );
			it->m_FinishCommand = (int)m_FinishCommand;
			it->m_SetChannelType = (int)m_SetChannelType;
			it->m_Period = (int)m_Period;

			int days = m_PeriodDays == null ? 0 : Math.Min( m_PeriodDays.Length, 31 );
			for ( int n = 0; n < days; n++ ) it->m_PeriodDays[n] = (char)('a' + m_PeriodDays[n]);
			it->m_PeriodDays[days] = '\0';

			it->m_UtcEndPeriodDateTime = ToEngineFormat( m_UtcEndPeriodDateTime );
			it->m_UtcLastExecute = ToEngineFormat( m_UtcLastExecute );
			it->m_UtcNextExecute = ToEngineFormat( m_UtcNextExecute );
			it->m_LastExecuteResult = (int)m_LastExecuteResult;
			it->m_bDisabled = m_bDisabled ? (byte)1 : (byte)0;
		}

		/// <summary>
		/// The reverse of Module1.GetLocalTimeFromEngineFormat: a local time goes to UTC, a UTC (or
		/// unspecified: the fields are UTC) time stays, then to the engine's day count;
		/// DateTime.MinValue (unset) is day 0.
		/// </summary>
		static TDateTime ToEngineFormat( DateTime t )
		{
			return new TDateTime { m_Value = t == DateTime.MinValue ? 0 : ( t.Kind == DateTimeKind.Local ? t.ToUniversalTime() : t ).ToOADate() };
		}

		static unsafe void WriteText( char* to, int size, string s )
		{
			int n = s == null ? 0 : Math.Min( s.Length, size - 1 );
			for ( int i = 0; i < n; i++ ) to[i] = s[i];
			to[n] = '\0';
		}
	}

}
