/*
 * Holds a sub page number, fixed at construction, and an enabled flag that raises change
 * notification, for one sub page entry.
 */
using ZenveMex.Common;

namespace ZenveMex.ViewModels
{
	class TeletextSubPageViewModel : BaseViewModel
	{
		public TeletextSubPageViewModel( int subPageNumber )
		{
			this.SubPageNumber = subPageNumber;
		}

		public int SubPageNumber
		{
			get;
			private set;
		}

		private bool _isEnabled;
		public bool IsEnabled
		{
			get
			{
				return _isEnabled;
			}
			set
			{
				SetProperty( ref _isEnabled, value, "IsEnabled" );
			}
		}
	}
}
