using System;
using Microsoft.Win32;
using ProgDvbEngine;
using BaseTypes;

namespace Win.Scheduler
{
	/// <summary>
	/// расписание записи: какой канал записывать, когда и куда
	/// </summary>
	public class CRecordServiceStatus
	{
		/// <summary>
		/// Канал, что будет записываться, при наличии нескольких устройств, согданных категорий, тюнер будет выбираться подходящий
		/// </summary>
		public Channel	m_Channel;

		/// <summary>
		/// статус записи: массив с TimeShift и RecordStatus, плюс DeviceID  
		/// </summary>
		public  CRecord.CRecordStatus m_RecordStatus;

		/// <summary>
		/// UTC-время начала
		/// </summary>
		public DateTime		m_StartTime;

		/// <summary>
		/// продолжительность записи
		/// </summary>
		public TimeSpan		m_Duration;

		/// <summary>
		/// опциональное имя записи
		/// </summary>
		public  String		m_Name;

		/// <summary>
		/// идентификатор записи
		/// </summary>
		public  int m_SchedulerID;
	}
}
