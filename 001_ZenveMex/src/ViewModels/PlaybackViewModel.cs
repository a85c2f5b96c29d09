/*
 * Holds the enabled state of playback and navigation buttons and the visibility of the playback
 * panel for binding, plus one command shared by the buttons. The command forwards its parameter
 * string to CActionList._m.ExecCmdLine, so each button's effect is set by the command line it
 * passes. Each enabled flag raises PropertyChanged only when its value changes, while Visibility
 * raises on every set and starts as Collapsed.
 */
using System;
using System.Windows;
using System.Windows.Input;
using ProgDvbNet;
using ZenveMex.Common;
using EPG;

namespace ZenveMex.ViewModels
{
    public class PlaybackViewModel : BaseViewModel
    {
        /// <summary>
        /// Created once in the constructor and exposed through ButtonClickCommand; being readonly,
        /// the same command instance serves every binding.
        /// </summary>
        private readonly ICommand _ButtonClickCommand = null;

        public PlaybackViewModel()
        {
            _ButtonClickCommand = new DelegateCommand(ButtonClickExecute);
        }

        /// <summary>
        /// A null parameter does nothing. Any other parameter must be a string, since the cast
        /// fails for other types. The method uses no instance state.
        /// </summary>
        private static void ButtonClickExecute(object state)
        {
            if (state == null)
                return;

           ProgDvbNet.Actions.CActionList._m.ExecCmdLine((String)state);
        }

        private bool _IsPauseButtonEnabled;
        public bool IsPauseButtonEnabled
        {
            get
            {
                return _IsPauseButtonEnabled;
            }
            set
            {

                // Comparing first keeps bindings from being notified when the flag is set to the
                // value it already has; the other button flags follow the same pattern.
                if (_IsPauseButtonEnabled != value)
                {
                    _IsPauseButtonEnabled = value;
                    OnPropertyChanged("IsPauseButtonEnabled");
                }
            }
        }

        private bool _IsStopButtonEnabled;
        public bool IsStopButtonEnabled
        {
            get
            {
                return _IsStopButtonEnabled;
            }
            set
            {

                if (_IsStopButtonEnabled != value)
                {
                    _IsStopButtonEnabled = value;
                    OnPropertyChanged("IsStopButtonEnabled");
                }
            }
        }



        private bool _IsNavigationFirstButtonEnabled;
        public bool IsNavigationFirstButtonEnabled
        {
            get
            {
                return _IsNavigationFirstButtonEnabled;
            }
            set
            {

                if (_IsNavigationFirstButtonEnabled != value)
                {
                    _IsNavigationFirstButtonEnabled = value;
                    OnPropertyChanged("IsNavigationFirstButtonEnabled");
                }
            }
        }


        private bool _IsNavigationPrevButtonEnabled;
        public bool IsNavigationPrevButtonEnabled
        {
            get
            {
                return _IsNavigationPrevButtonEnabled;
            }
            set
            {

                if (_IsNavigationPrevButtonEnabled != value)
                {
                    _IsNavigationPrevButtonEnabled = value;
                    OnPropertyChanged("IsNavigationPrevButtonEnabled");
                }
            }
        }



        private bool _IsNavigationNextButtonEnabled;
        public bool IsNavigationNextButtonEnabled
        {
            get
            {
                return _IsNavigationNextButtonEnabled;
            }
            set
            {

                if (_IsNavigationNextButtonEnabled != value)
                {
                    _IsNavigationNextButtonEnabled = value;
                    OnPropertyChanged("IsNavigationNextButtonEnabled");
                }
            }
        }



        private bool _IsNavigationLastButtonEnabled;
        public bool IsNavigationLastButtonEnabled
        {
            get
            {
                return _IsNavigationLastButtonEnabled;
            }
            set
            {

                if (_IsNavigationLastButtonEnabled != value)
                {
                    _IsNavigationLastButtonEnabled = value;
                    OnPropertyChanged("IsNavigationLastButtonEnabled");
                }
            }
        }



        private bool _IsNavigationStatusDlgButtonEnabled;
        public bool IsNavigationStatusDlgButtonEnabled
        {
            get
            {
                return _IsNavigationStatusDlgButtonEnabled;
            }
            set
            {

                if (_IsNavigationStatusDlgButtonEnabled != value)
                {
                    _IsNavigationStatusDlgButtonEnabled = value;
                    OnPropertyChanged("IsNavigationStatusDlgButtonEnabled");
                }
            }
        }

        private Visibility _visibility = Visibility.Collapsed;

        public ICommand ButtonClickCommand
        {
            get
            {
                return _ButtonClickCommand;
            }
        }

        public Visibility Visibility
        {
            get
            {
                return _visibility;
            }
            set
            {
                // Raised on every set, even when the value is unchanged.
                _visibility = value;
                OnPropertyChanged("Visibility");
            }
        }

 
        /// <summary>
        /// Only Visible counts as shown: Collapsed and Hidden both switch to Visible, and Visible
        /// switches to Collapsed.
        /// </summary>
        public void ToggleVisibility()
        {
            Visibility = (Visibility == Visibility.Visible) ? Visibility.Collapsed
                                                            : Visibility.Visible;
        }
    
    }
}
