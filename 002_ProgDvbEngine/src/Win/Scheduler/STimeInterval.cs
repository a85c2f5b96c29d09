/*
 * Holds one schedule slot: a channel, its UTC start and end, the step type and an item id.
 */
using System;

using Microsoft.Win32;

using ProgDvbEngine;

namespace Win.Scheduler
{
	/// <summary>
	/// временной интервал общего расписания  
	/// </summary>
	public struct STimeInterval
	{
		public BaseTypes.ChannelID	m_ChannelID;
		public DateTime		m_UtcStart;
		public DateTime		m_UtcEnd;
		public EType	m_Type;
		public int		m_ItemID;
	}
}
