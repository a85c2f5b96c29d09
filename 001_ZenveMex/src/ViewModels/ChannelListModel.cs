/*
 * Holds channel wrappers in one list and exposes that same list as a mutable IList.
 */
using System.Collections.Generic;
using BaseTypes;

namespace ZenveMex.ViewModels
{
	class ChannelListModel
	{
		#region Fields

		private List<CChannelWrapper> channels = new List<CChannelWrapper> ();

		#endregion

		#region Properties

		public IList<CChannelWrapper> Channels
		{
			get { return channels; }
		}

		#endregion
	}
}
