/*
 * Holds the bindable state of one teletext page: a fixed page number, enabled and selected flags,
 * a list position and the chosen sub page. The object subscribes to its own change notifications,
 * so a new SelectedSubPageIndex is copied at once to the shared PageSelector.
 */
using System;

using ZenveMex.Common;

namespace ZenveMex.ViewModels
{
	class TeletextPageViewModel : BaseViewModel
	{
		public TeletextPageViewModel( int pageNumber )
		{
			this.PageNumber = pageNumber;
			this.PropertyChanged += TeletextPageViewModel_PropertyChanged;
		}

		void TeletextPageViewModel_PropertyChanged( object sender, System.ComponentModel.PropertyChangedEventArgs e )
		{
			switch( e.PropertyName )
			{
				case "SelectedSubPageIndex":
					// -1 means nothing is chosen in the combo box, and it is passed on as sub page
					// 0.
					PageSelector.Instance.SelectedSubPageNumber = SelectedSubPageIndex != -1 ? SelectedSubPageIndex : 0;
					break;
			}
		}

		public int PageNumber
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

		private bool _isSelected;
		public bool IsSelected
		{
			get
			{
				return _isSelected;
			}
			set
			{
				SetProperty( ref _isSelected, value, "IsSelected" );
			}
		}

		/// <summary>
		/// Stays -1 until a sub page is chosen.
		/// </summary>
		private int _selectedSubPageIndex = -1;
		/// <summary>
		/// Index of selected sub page in combo box (not sub page number).
		/// </summary>
		public int SelectedSubPageIndex
		{
			get
			{
				return _selectedSubPageIndex;
			}
			set
			{
				SetProperty( ref _selectedSubPageIndex, value, "SelectedSubPageIndex" );
			}
		}

		private TeletextSubPageViewModel _selectedSubPageItem;
		public TeletextSubPageViewModel SelectedSubPageItem
		{
			get
			{
				return _selectedSubPageItem;
			}
			set
			{
				SetProperty( ref _selectedSubPageItem, value, "SelectedSubPageItem" );
			}
		}


		private int _index;
		public int Index
		{
			get
			{
				return _index;
			}
			set
			{
				SetProperty( ref _index, value, "Index" );
			}
		}
	}
}
