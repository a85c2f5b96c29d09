using System;

namespace Win.Scheduler
{
	public partial class List
	{
		/// <summary>
		/// The first recording of the list whose time overlaps the item's, leaving out the item
		/// being edited (exclude, by id; null for a new item). Null when there is none.
		/// </summary>
		public static Item FindRecordIntersection( Item item, Item exclude )
		{
			DateTime start = item.m_UtcStartTime.ToUniversalTime();
			foreach ( Item it in GetList() )
			{
				DateTime s = it.m_UtcStartTime.ToUniversalTime();
				if ( it.m_Type == EType.Record && ( exclude == null || it.m_ID != exclude.m_ID )
					&& s < start + item.m_Duration && start < s + it.m_Duration )
					return it;
			}
			return null;
		}

		/// <summary>
		/// Deletes every item of the list.
		/// </summary>
		public static void Clear()
		{
			foreach ( Item it in GetList() ) Remove( it );
		}
	}
}
