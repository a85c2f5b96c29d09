/*
 * Runs the teletext screen with the engine's Teletext parser, a local menu and a
 * TeletextManagerViewModel panel, placed left or right by the m_bRightMenu option.
 * AssignEventHandlers must be called when the screen becomes active: it restores the channel's
 * code page, enables the parser and starts a 500 ms poll that hands new page lists to the manager.
 * UnAssignEventHandlers stops the poll and disables the parser. Remote control keys become page
 * number entry, sub page cycling and steps between enabled pages, and
 * TeletextCodepagesMenuItemModel supplies the code page submenu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using ProgDvbEngine;
using BaseTypes;
using ZenveMex.Common;
using ZenveMex.Misc;
using ZenveMex.UserControls;
using ZenveMex.Views;
using ProgDvbCommon;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using ProgDvbNet;
using System.Collections.Specialized;

namespace ZenveMex.ViewModels
{
	class TeletextViewModel : BaseViewModel, ILocalMenuViewModelOwner
	{
		public TeletextViewModel()
		{
			_API = new ProgDvbEngine.Teletext();

			this.PropertyChanged += TeletextViewModel_PropertyChanged;

			LoadMenu();

			Manager = new TeletextManagerViewModel();

			// The same option picks the side in ShowLocalMenu, ShowManager and
			// RaiseLocalPanelRelatedEvents, so this class's own methods keep both panels on one
			// side.
			if( CMyOptions._m.UI.m_bRightMenu )
				CurrentRightPanel = Manager;
			else
				CurrentLeftPanel = Manager;

			_showLocalMenuCommand = new DelegateCommand( ( o ) => ShowLocalMenu() );
			_showManagerCommand = new DelegateCommand( ( o ) => ShowManager() );

			// The interval is half the Milliseconds part of the animation duration. Because the
			// timer is enabled at once, its first tick stops it and raises the visibility
			// notification once.
			_panelChangedTimer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds( AnimatedContentControl.ContentChangeAnimationDuration.Milliseconds / 2 ), IsEnabled = true };
			_panelChangedTimer.Tick += PanelChangedTimerTick;
			_Timer.Tick += _Timer_Tick;
			_Timer.Interval = 500;
		}


		/// <summary>
		/// The setter stores the value, then tells the parser, then saves it for the current
		/// channel, and only then refreshes the manager's page data.
		/// </summary>
		public Teletext.ECodePage СurrentCodePage 
		{
			get
			{
				return _currentCodePage;
			}
			set
			{ 
				_currentCodePage = value;
				_API.SetCodePage( _currentCodePage );
				TeletextFunctions.SetCodePageByChannel( Engine.GetCurrentChannel(), _currentCodePage );
				Manager.UpdatePageData();
			}
		}

		/// <summary>
		/// Only the property for the side chosen by m_bRightMenu is raised.
		/// </summary>
		private void RaiseLocalPanelRelatedEvents()
		{
			if( CMyOptions._m.UI.m_bRightMenu )
				OnPropertyChanged( "IsCurrentRightPanelVisible" );
			else
				OnPropertyChanged( "IsCurrentLeftPanelVisible" );
		}

		private void PanelChangedTimerTick( object sender, EventArgs e )
		{
			_panelChangedTimer.Stop();
			RaiseLocalPanelRelatedEvents();
		}

		// call when teletext form is active
		public void AssignEventHandlers()
		{
			// The channel's saved code page goes into the field directly, bypassing the
			// СurrentCodePage setter, and reaches the parser through EnableParser. The manager
			// then refreshes present pages and picks a start page if needed, all before polling
			// begins.
			Channel channel = Engine.GetCurrentChannel();
			_currentCodePage = TeletextFunctions.GetCodePageByChannel( channel );
			_API.EnableParser( true, _currentCodePage );
			Manager.UpdatePagePresent();
			Manager.SetFirstGoodPageIfNeed();
			_Timer.Start();
		}

		// call when teletext form is hidden
		public void UnAssignEventHandlers()
		{
			_Timer.Stop();

			// UnknownEnc is passed as the code page when switching the parser off.
			_API.EnableParser( false, Teletext.ECodePage.UnknownEnc );
		}

		/// <summary>
		/// Asks the parser only for changes after _LastNumberUfUpdate. A false result leaves both
		/// the counter and the manager untouched. Otherwise the next query starts one past the
		/// returned total (total 41 makes the next call ask from 42), and the lists and citidx go
		/// to Manager.UpdatePages2.
		/// </summary>
		private void _Timer_Tick( object sender, EventArgs e )
		{
			uint total = 0;
			int citidx = 0;
			System.Collections.Generic.List<int> pageslist = new System.Collections.Generic.List<int>();
			System.Collections.Generic.List<int> subpageslist = new System.Collections.Generic.List<int>();

			if( _API.GetTeletextState( _LastNumberUfUpdate, ref total, pageslist, subpageslist, ref citidx ) == false )
				return;

			_LastNumberUfUpdate = total + 1;

			Manager.UpdatePages2( pageslist, subpageslist, citidx );
		}


		/// <summary>
		/// A non-null panel raises the visibility notification at once. A null panel starts
		/// _panelChangedTimer, so the notification arrives one timer interval later.
		/// </summary>
		private void TeletextViewModel_PropertyChanged( object sender, System.ComponentModel.PropertyChangedEventArgs e )
		{
			switch( e.PropertyName )
			{
				case "CurrentLeftPanel":
					if( IsCurrentLeftPanelVisible )
						RaiseLocalPanelRelatedEvents();
					else
						_panelChangedTimer.Start();
					break;
				case "CurrentRightPanel":
					if( IsCurrentRightPanelVisible )
						RaiseLocalPanelRelatedEvents();
					else
						_panelChangedTimer.Start();
					break;
			}
		}

		/// <summary>
		/// Checks are refreshed first, so the checked code page matches СurrentCodePage.
		/// </summary>
		public void ShowLocalMenu()
		{
			RefreshMenuItems();
			if( CMyOptions._m.UI.m_bRightMenu )
				CurrentRightPanel = this.LocalMenu;
			else
				CurrentLeftPanel = this.LocalMenu;
		}

		public void ShowManager()
		{
			if( CMyOptions._m.UI.m_bRightMenu )
				CurrentRightPanel = Manager;
			else
				CurrentLeftPanel = Manager;
		}

		public LocalMenuViewModel LocalMenu
		{
			get;
			private set;
		}

		public TeletextManagerViewModel Manager
		{
			get;
			private set;
		}

		public ICommand CloseCommand
		{
			get;
			set;
		}

		private object _currentLeftPanel;
		public object CurrentLeftPanel
		{
			get
			{
				return _currentLeftPanel;
			}
			set
			{
				SetProperty( ref _currentLeftPanel, value, "CurrentLeftPanel" );
			}
		}

		private object _currentRightPanel;
		public object CurrentRightPanel
		{
			get
			{
				return _currentRightPanel;
			}
			set
			{
				SetProperty( ref _currentRightPanel, value, "CurrentRightPanel" );
			}
		}


		public bool IsCurrentLeftPanelVisible
		{
			get
			{
				return _currentLeftPanel != null;
			}
		}

		public bool IsCurrentRightPanelVisible
		{
			get
			{
				return _currentRightPanel != null;
			}
		}



		/// <summary>
		/// Digits build a page number across calls in _LastEnteredNumber. Other keys clear it,
		/// except Back, which leaves it as it is.
		/// </summary>
		public void OnRCCommand( RCCommandRoutedEventArgs e )
		{
			switch( e.Key )
			{
				case COSDManager.EKeys.Zero:
				case COSDManager.EKeys.One:
				case COSDManager.EKeys.Two:
				case COSDManager.EKeys.Three:
				case COSDManager.EKeys.Four:
				case COSDManager.EKeys.Five:
				case COSDManager.EKeys.Six:
				case COSDManager.EKeys.Seven:
				case COSDManager.EKeys.Eight:
				case COSDManager.EKeys.Nine:
					// (int)e.Key is used as the digit value, so Zero to Nine must equal 0 to 9.
					// Leading zeros vanish: 0, 1, 2, 3 also gives 123.
					_LastEnteredNumber = _LastEnteredNumber * 10 + (int)e.Key;
					if( _LastEnteredNumber >= 100 )
					{
						// Pages[i] holds page 100+i. Typing 1, 2, 3 gives 123, which is index 23;
						// pages 900 to 999 are not held, and beep like a page not received.
						int i = _LastEnteredNumber - 100;
						if( i < Manager.Pages.Count && Manager.Pages[i].IsEnabled )
							Manager.SetPageNumber( _LastEnteredNumber );
						else
							GuiSounds.ErrorBeep();
						// Entry restarts after every three-figure attempt, whether the page is
						// found or not.
						_LastEnteredNumber = 0;
					}
					e.Handled = true;
					break;

				// Moves to the nearest sub page whose m_CurrentSubPagesArray flag is true, after
				// (NextChannel) or before (Last) the current one, with wraparound. With Length 5
				// and current 1, Last tries 1-(1-5)=5%5=0, then 4, 3, 2, and NextChannel tries 2,
				// 3, 4, 0. If no flag is found, nothing changes.
				case COSDManager.EKeys.NextChannel:
				case COSDManager.EKeys.Last:
					_LastEnteredNumber = 0;
					if( Manager.SelectedPageItem != null )
					{
						for( int step = 1; step < Manager.m_CurrentSubPagesArray.Length; step++ )
						{
							int n = Manager.CurrentSubPageNumber;
							if( e.Key == COSDManager.EKeys.Last )
								n -= (step - Manager.m_CurrentSubPagesArray.Length);
							else
								n += step;
							n %= Manager.m_CurrentSubPagesArray.Length;
							if( Manager.m_CurrentSubPagesArray[n] )
							{
								Manager.CurrentSubPageNumber = n;
								Manager.SelectedSubPageIndex = n;
								break;
							}
						}
					}

					e.Handled = true;
					break;

				case COSDManager.EKeys.PreviousChannel:
				case COSDManager.EKeys.MultifeedNext:
					{
						// MultifeedNext goes back ten enabled pages and PreviousChannel goes back
						// one, with total capping the scan at 900 steps. Below 100 the scan wraps
						// to 899 only if m_bСyclicMoving is set and nothing has been found yet;
						// otherwise it ends on the last page found. For example, from 105 with
						// only 103 and 101 enabled, MultifeedNext ends on 101.
						int count = (e.Key == COSDManager.EKeys.MultifeedNext) ? 10 : 1;
						int foundpage = -1;
						int total = 900;
						_LastEnteredNumber = 0;
						int n = Manager.CurrentPageNumber;
						while( total > 0 )
						{
							n--;
							total--;
							if( n < 100 )
							{
								if( CMyOptions._m.UI.m_bСyclicMoving && (foundpage == -1) )
									n = 899;
								else
									break;
							}
							foreach( TeletextPageViewModel pageItem in Manager.Pages )
							{
								if( (pageItem.PageNumber == n) && pageItem.IsEnabled )
								{
									foundpage = n;
									count--;
									if( count == 0 )
										total = 0;
									break;
								}
							}
						}
						if( foundpage >= 0 )
							Manager.SetPageNumber( foundpage );

						e.Handled = true;
					}
					break;

				case COSDManager.EKeys.NextProgram:
				case COSDManager.EKeys.MultifeedNextSTB:
					{
						// Mirrors the downward search. It moves up one or ten enabled pages and
						// wraps above 899 to 100 under the same rules.
						int count = (e.Key == COSDManager.EKeys.MultifeedNextSTB) ? 10 : 1;
						int foundpage = -1;
						int total = 900;
						_LastEnteredNumber = 0;
						int n = Manager.CurrentPageNumber;
						while( total > 0 )
						{
							n++;
							total--;
							if( n > 899 )
							{
								if( CMyOptions._m.UI.m_bСyclicMoving && (foundpage == -1) )
									n = 100;
								else
									break;
							}
							foreach( TeletextPageViewModel pageItem in Manager.Pages )
							{
								if( (pageItem.PageNumber == n) && pageItem.IsEnabled )
								{
									foundpage = n;
									count--;
									if( count == 0 )
										total = 0;
									break;
								}
							}
						}
						if( foundpage >= 0 )
							Manager.SetPageNumber( foundpage );

						e.Handled = true;
					}
					break;

				case COSDManager.EKeys.Back:
					ScreenFormsManager._m.BackToPreviuos();
					e.Handled = true;
					break;

				default:
					// Other keys drop a half-typed number and stay unhandled.
					_LastEnteredNumber = 0;
					break;
			}
		}

		private void LoadMenu()
		{
			MenuItemModel mainMenuStructure = CreateTeletextMenu();
			LocalMenu = new LocalMenuViewModel( mainMenuStructure, Loc.GetWpfString( "Teletext.Header" ), this );
		}

		public void RefreshMenuItems()
		{
			_teletextCodepagesMenuItemModel.RefreshMenuItems();
		}

		/// <summary>
		/// Hotkeys One, Two, Three and Nine. The code page submenu is kept in a field so that
		/// RefreshMenuItems can update it.
		/// </summary>
		private MenuItemModel CreateTeletextMenu()
		{
			_teletextCodepagesMenuItemModel = new TeletextCodepagesMenuItemModel( this );

			MenuItemModel root = new MenuItemModel()
			{
				ChildItems = new ObservableCollection<MenuItemModel>()
				{
					new MenuItemModel(){ Header = Loc.GetWpfString("Teletext.Goto100"), Hotkey = (int)COSDManager.EKeys.One, Action = () => { Manager.SetPageNumber( 100 ); } },
					new MenuItemModel(){ Header = Loc.GetWpfString("Teletext.PreviousePage"), Hotkey = (int)COSDManager.EKeys.Two, Action = () => { Manager.HistoryBack(); } },
					_teletextCodepagesMenuItemModel,
					new MenuItemModel(){ Header = Loc.GetWpfString("Teletext.Close"), Hotkey = (int)COSDManager.EKeys.Nine, Action = () => { ScreenFormsManager._m.BackToPreviuos(); } },
				}
			};

			return root;
		}

		#region ILocalMenuViewModelOwner

		/// <summary>
		/// Hiding the local menu puts the manager back in its place.
		/// </summary>
		public void ILocalMenuViewModelOwner_HideLocalMenu()
		{
			ShowManager();
		}



		/// <summary>
		/// Search is not offered: it is never visible, its hooks do nothing, and recordings are
		/// null.
		/// </summary>
		public bool ILocalMenuViewModelOwner_IsSearchVisible()
		{
			return false;
		}

		public void ILocalMenuViewModelOwner_DoSwitchToSearchMode()
		{
		}

		public void ILocalMenuViewModelOwner_DoSwitchFromSearchMode()
		{
		}

		public void ILocalMenuViewModelOwner_DoSearch( string line, bool bNext )
		{
		}

		public List<CGraph> ILocalMenuViewModelOwner_GetRecordings()
		{
			return null;
		}


		#endregion ILocalMenuViewModelOwner


		private readonly DispatcherTimer _panelChangedTimer;

		private System.Windows.Forms.Timer _Timer = new System.Windows.Forms.Timer();

		private ICommand _showLocalMenuCommand;
		private ICommand _showManagerCommand;
		private Teletext _API;

		private Teletext.ECodePage _currentCodePage;
		/// <summary>
		/// Change counter for the next GetTeletextState call; it starts at 0.
		/// </summary>
		private uint _LastNumberUfUpdate;
		/// <summary>
		/// Number typed so far; 0 means no entry is in progress.
		/// </summary>
		private int _LastEnteredNumber;
		private TeletextCodepagesMenuItemModel _teletextCodepagesMenuItemModel;
	}

	class TeletextCodepagesMenuItemModel : MenuItemModel
	{
		private TeletextViewModel _teletextViewModel;
		/// <summary>
		/// ListDictionary enumerates keys in insertion order, which sets the submenu order. Adding
		/// a code page twice would throw.
		/// </summary>
		private ListDictionary m_CodepageNames = new ListDictionary();

		public TeletextCodepagesMenuItemModel( TeletextViewModel t )
		{
			_teletextViewModel = t;

			ChildItems = new System.Collections.ObjectModel.ObservableCollection<MenuItemModel>();
			Header = Loc.GetWpfString( "Teletext.Code" );
			Hotkey = (int)COSDManager.EKeys.Three;

			m_CodepageNames.Add( Teletext.ECodePage.UnknownEnc, Loc.GetString( "Teletext_Lng_Unknown" ) );
			m_CodepageNames.Add( Teletext.ECodePage.ArabicEnc, Loc.GetString( "Teletext_Lng_Arabic" ) );
			m_CodepageNames.Add( Teletext.ECodePage.CzechSlovakEnc, Loc.GetString( "Teletext_Lng_Czech" ) );
			m_CodepageNames.Add( Teletext.ECodePage.DanishNorwegianEnc, Loc.GetString( "Teletext_Lng_Danish" ) );
			m_CodepageNames.Add( Teletext.ECodePage.EstonianEnc, Loc.GetString( "Teletext_Lng_Estonian" ) );
			m_CodepageNames.Add( Teletext.ECodePage.FinnishHungarianEnc, Loc.GetString( "Teletext_Lng_Swedish" ) );
			m_CodepageNames.Add( Teletext.ECodePage.FrenchEnc, Loc.GetString( "Teletext_Lng_French" ) );
			m_CodepageNames.Add( Teletext.ECodePage.GermanEnc, Loc.GetString( "Teletext_Lng_German" ) );
			m_CodepageNames.Add( Teletext.ECodePage.ItalianEnc, Loc.GetString( "Teletext_Lng_Italian" ) );
			m_CodepageNames.Add( Teletext.ECodePage.LithuanianEnc, Loc.GetString( "Teletext_Lng_Lithuanian" ) );
			m_CodepageNames.Add( Teletext.ECodePage.PolishEnc, Loc.GetString( "Teletext_Lng_Polish" ) );
			m_CodepageNames.Add( Teletext.ECodePage.PortugueseEnc, Loc.GetString( "Teletext_Lng_Portuguese" ) );
			m_CodepageNames.Add( Teletext.ECodePage.RomanianEnc, Loc.GetString( "Teletext_Lng_Romaian" ) );
			m_CodepageNames.Add( Teletext.ECodePage.RussianBulgarianEnc, Loc.GetString( "Teletext_Lng_Russian" ) );
			m_CodepageNames.Add( Teletext.ECodePage.SerbianCroatianSlovenianEnc, Loc.GetString( "Teletext_Lng_Slovak" ) );
			m_CodepageNames.Add( Teletext.ECodePage.TurkishEnc, Loc.GetString( "Teletext_Lng_Turkish" ) );

			foreach( Teletext.ECodePage key in m_CodepageNames.Keys )
			{
				// The checks read the code page field during CreateTeletextMenu, and
				// RefreshMenuItems later corrects them. Each loop pass has its own key, so each
				// Action sets its own code page.
				var item = new MenuItemModel()
				{
					Header = (string)( m_CodepageNames[key] ),
					IsChecked = ( _teletextViewModel.СurrentCodePage == key ),
					Tag = key,
					Action = () => { t.СurrentCodePage = key; }
				};
				ChildItems.Add( item );
			}
		}

		/// <summary>
		/// Items without a Tag are left unchanged.
		/// </summary>
		public void RefreshMenuItems()
		{
			foreach( MenuItemModel m in ChildItems )
			{
				if( m.Tag != null )
				{
					Teletext.ECodePage key = (Teletext.ECodePage)m.Tag;
					m.IsChecked = (_teletextViewModel.СurrentCodePage == key);
				}
			}
		}

	}


}
