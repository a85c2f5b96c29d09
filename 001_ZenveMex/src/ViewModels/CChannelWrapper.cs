/*
 * Wraps a Channel for list binding: Caption reads and writes the channel's caption directly, and
 * IsSelected raises a change notification only when its value actually changes.
 */
using BaseTypes;
using ZenveMex.Common;

namespace ZenveMex.ViewModels
{
	public class CChannelWrapper : BaseViewModel
	{
		#region Fields

		private bool isSelected;
		private Channel channel;

		#endregion

		#region Constructors

		public CChannelWrapper(Channel channel)
		{
			this.channel = channel;
		}

		#endregion

		#region Properties
		public string Caption {
			get { return channel.m_Caption; }
			set {
				this.channel.m_Caption = value;
			}
		}
		public bool IsSelected
		{
			get
			{
				return isSelected;
			}
			set
			{
				if (isSelected != value)
				{
					isSelected = value;
					OnPropertyChanged("IsSelected");
				}
			}
		}

		public Channel Channel
		{
			get
			{
				return channel;
			}
		}
		#endregion
	}
}
