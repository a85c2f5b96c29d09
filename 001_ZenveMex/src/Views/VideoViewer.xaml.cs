/*
 * Code-behind for the video screen: it hosts the video content and the sliding side panels, such
 * as the channel list and the local menu. The constructor builds a VideoViewerViewModel around the
 * videoContent element and makes it the DataContext, and most state lives in that view model.
 * Remote-control key handlers either move keyboard focus or drive the channel list's selection
 * through the view model. Engine callbacks for graph change, clip end, recording state and volume
 * update the video window list, signal manager, EPG and popup indicators. On each resize it
 * resizes the video content and rebuilds the slide animations from the current dimensions.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using ProgDvbNet.Actions;
using ZenveMex.Common;
using ZenveMex.Misc;
using ZenveMex.UserControls;
using ZenveMex.ViewModels;
using ProgDvbNet;
using ProgDvbEngine;
using BaseTypes;

namespace ZenveMex.Views
{
    /// <summary>
    /// Interaction logic for VideoViewer.xaml
    /// </summary>
    public partial class VideoViewer : UserControl, IBaseScreenForm, INavigatable
    {
        /// <summary>
        /// Set once in the constructor; the ViewModel property reads DataContext instead, so the
        /// two refer to different objects if DataContext is ever replaced.
        /// </summary>
        private VideoViewerViewModel _viewModel;

        // Initialize VideoViewerViewModel, to which various
        // values will be bound from inside Xaml markup.
        public VideoViewer()
        {
            InitializeComponent();
            // videoContent is a named XAML element, so it exists only after InitializeComponent
            // has run.
            _viewModel = new VideoViewerViewModel(videoContent);
            _viewModel.PropertyChanged += ViewModel_PropertyChanged;
            _viewModel.Channels.PropertyChanged += Channels_PropertyChanged;
            DataContext = _viewModel;
           
        }

        public void ToggleLocalMenu()
        {
            if (_viewModel.IsLocalMenuVisible)
            {
                _viewModel.HideChannels();
            }
            else
            {
                _viewModel.ShowLocalMenu();
            }
        }

        /// <summary>
        /// Returns true whichever branch ran.
        /// </summary>
        public bool ToggleChannelList()
        {
            if (_viewModel.IsChannelsVisible)
            {
                _viewModel.HideChannels();
            }
            else
            {
                _viewModel.ShowChannels();
            }

            return true;
        }

        public void ShowGlobalNumberMode(COSDManager.EKeys Key)
        {
            _viewModel.ShowGlobalNumberMode(Key);
        }

        private void Channels_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        public event EventHandler Back;

        /// <summary>
        /// True when either the left or the right panel of the current layout is visible, as
        /// reported by the view model.
        /// </summary>
        public bool IsAnyMenuVisible()
        {
            return _viewModel.IsCurrentLeftPanelVisible || _viewModel.IsCurrentRightPanelVisible;
        }

        private void Back_Click(object sender, RoutedEventArgs e)
        {
            GoBack();
        }

        /// <summary>
        /// Ignores the storage and event arguments; it only refreshes the caption popup, and only
        /// if that popup is visible.
        /// </summary>
        public void EpgLineUpdateProc2(global::EPG.Data.EpgDataStorage storage, global::EPG.Data.EpgDataChangedEventArgs e)
        {
            PopupWindowManager.manager.popupCaption.UpdateInformationIfVisible();
        }
        
        //Событие от движка графа. Изменение текущего графа
        public void Engine_OnAfterChangeCurrentGraph(CGraph currentGr)
        {
            //обновляем активнный видео-граф
            VideoWindowList.Instance().RefreshGraphList(currentGr);
            //Установка видимости панелей контроля общая функция
            VideoPanelControl currrentVidPanel = GetCurrentVideoPanel();
            // The panel is null when the current graph ID is invalid, so the panel is not touched
            // in that case.
            if (currrentVidPanel != null) currrentVidPanel.IsVideoPanelVisible = true;

            //обновляем состояние в менеджере сигнала
            BaseTypes.Channel currrentChannel = ProgDvbEngine.Engine.GetCurrentChannel();
            // The signal manager and time-shift are told about the channel even when it is null;
            // only the EPG switch below needs a non-null channel.
            ProgTvSignalManager._m.SetTvChannel(currentGr, currrentChannel);
            HybridTimeShift._m.OnChannelChange(currrentChannel);

            //Установка EPG
            if (currrentChannel != null)
            {
                // The EPG is switched only when its current channel ID differs from the new one
                // (CompareIDes returns non-zero), so repeated callbacks for the same channel don't
                // reload it.
                if (global::EPG.EpgInstance.MainStorage.CurrentChannelID2.CompareIDes(currrentChannel.m_ID) != 0)
                {
                    global::EPG.EpgInstance.OnChannelChange(currrentChannel.m_ID, currrentChannel.m_TunerType);
                }
            }
        }

        /// <summary>
        /// Обработка событий смены канала для обычного сигнала
        /// </summary>
        public bool NoChildChangeChannelByID(ChannelID id)
        {
            // True when the set-channel action returns a result that is not invalid.
            return UIApi._m.ActionList_SetChannel(new UIApi.CSetChannelParams(id)).IsInvalid() != true;
        }

        /// <summary>
        /// Each graph carries its video panel as its tag; returns null when there is no valid
        /// current graph.
        /// </summary>
        public VideoPanelControl GetCurrentVideoPanel()
        {
            CGraph id = VideoWindowList.Instance().GetCurrrentGraphID();

            if (id.IsInvalid()) { return null;}

            return (VideoPanelControl)id.GetTag();
        }

        //событие окончания проигрывания клипа
        public void Engine_OnPlaybackClipFinish(CGraph graph)
        {
            // Only file playback graphs (File and FileTs) react to clip end. With a user playlist
            // the "PlaybackLast" command is run; otherwise time-shift is stopped.
            CGraphDescription.EType type = VideoWindowList.Instance().GetGraphType(graph);
            if (type == CGraphDescription.EType.FileTs || type == CGraphDescription.EType.File)
            {
                //Обработать пользовательский плэйлист
                if (ChList.InfoFunctions.GetPlayList() != null)
                {
                    CActionList._m.ExecCmdLine("PlaybackLast");
                }
                else
                {
                    HybridTimeShift._m.Stop();
                }
            }
        }

        //событие обновления состояния записи
        public void Engine_OnUpdateRecordControlsStateProc(CGraph graph, CRecord.CRecordProcessID recID,
            int finalAction, bool started)
        {
            // True when the reporting graph has no recording left (IsAnyRecordingInGraph returns
            // null).
            bool bNoFurtherRecord = graph.IsAnyRecordingInGraph() == null;

            //остановка записи в другом модуле
            if (recID != null && bNoFurtherRecord) CSchedulerClass._m.AfterStopRecording2(recID, started, finalAction);

            // Marks the current graph as recording whenever the reporting graph still has a
            // recording.
            VideoWindowList.Instance().UpdateRecordStatusOfCurrentGraph(VideoWindowList.Instance().GetCurrrentGraphID(), bNoFurtherRecord == false);
            ViewModel.LocalMenu.UpdateRecordingItems();

            //установка индикаторов текущего графа
            if (VideoWindowList.Instance().GetCurrrentGraphID().Equals(graph))
            {
                // The flashing indicator follows only the current graph: it is shown while a
                // recording remains and hidden when none does.
                if (bNoFurtherRecord == false)
                    PopupWindowManager.manager.popupFlashRecordInd.Show(null);
                else
                    PopupWindowManager.manager.popupFlashRecordInd.Hide();
            }

            // The steady indicator is hidden once the reporting graph has no recording, whichever
            // graph is current.
            if (bNoFurtherRecord) PopupWindowManager.manager.popupRecordInd.Hide();

        }

        public void Engine_OnUpdateMuteAndVolume(object sender, EventArgs e)
        {
            // The volume popup is refreshed only while it is shown; it is not opened from here.
            if (PopupWindowManager.manager.popupVolume.IsVisible())
            {
                PopupWindowManager.manager.popupVolume.UpdateInformation();
            }
        }

        protected void OnGoBack()
        {
            // Unlike GoBack, this does not raise Back; it only asks the view model to hide its
            // popup.
            ViewModel.HidePopup(true);
        }

        private void GoBack()
        {
            // Back is raised only when it has subscribers, because invoking a null delegate would
            // throw.
            if (Back != null)
            {
                Back(this, new EventArgs());
            }
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool isVisible = (bool)e.NewValue;
            // The view model is told about the new visibility before the window-mode subscription
            // changes.
            ViewModel.IsVisibleChanged(isVisible);
            if (isVisible)
            {
                //workaround to resize
                this.UpdateLayout();

                // The handler is attached on show and detached on hide, so each show/hide pair
                // adds and removes exactly one subscription.
                WindowModeSwitcher.WindowModeChanged += WindowModeSwitcher_WindowModeChanged;
            }
            else
            {
                WindowModeSwitcher.WindowModeChanged -= WindowModeSwitcher_WindowModeChanged;
            }
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        public VideoViewerViewModel ViewModel
        {
            get
            {
                // Yields null when DataContext is null or not a VideoViewerViewModel, so callers
                // such as ViewModel.HidePopup would throw then.
                if(this.DataContext != null)
                {
                    return this.DataContext as VideoViewerViewModel;
                }

                return null;
            }
        }        

        private void Back_OnRCCommand(object sender, RCCommandRoutedEventArgs e)
        {
            // On the back button, OK acts like a click and ends handling here.
            if (e.Key == COSDManager.EKeys.OK)
            {
                GoBack();
                e.Handled = true;
                return;
            }

            // Focus moves start from the sender, not from e.OriginalSource.
            UIElement originalSource = sender as UIElement;
            if (originalSource == null) return;

            bool handled = false;
            switch (e.Key)
            {
                case COSDManager.EKeys.Down:
                    // Down tries spatial focus first and falls back to tab order, but e.Handled
                    // reflects only the first attempt, so a successful fallback still leaves the
                    // event unhandled.
                    handled = originalSource.MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));
                    if (!handled) originalSource.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    break;
                case COSDManager.EKeys.Right:
                    handled = originalSource.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    break;
            }
            e.Handled = handled;
        }

        private void Menu_OnRCCommand(object sender, RCCommandRoutedEventArgs e)
        {
            // On the menu button, OK opens the local menu through the view model's command; only
            // Left and Down move focus, and other keys stay unhandled.
            if (e.Key == COSDManager.EKeys.OK)
            {
                ViewModel.ShowLocalMenuCommand.Execute(null);
                e.Handled = true;
                return;
            }

            UIElement originalSource = sender as UIElement;
            if (originalSource == null) return;

            bool handled = false;
            switch (e.Key)
            {
                case COSDManager.EKeys.Left:
                    handled = originalSource.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                    break;

                case COSDManager.EKeys.Down:
                    handled = originalSource.MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));
                    break;
            }
            e.Handled = handled;
        }

        /// <summary>
        /// Shared focus navigation for the content area. Each arrow key tries the matching spatial
        /// direction and falls back to Previous or Next tab order; the return value reflects only
        /// the spatial attempt. Back leaves fullscreen and reports handled; in window mode Back is
        /// not handled here.
        /// </summary>
        private static bool HandleRCKey(object sender, COSDManager.EKeys rcKey)
        {
            UIElement originalSource = sender as UIElement;
            if (originalSource == null) return false;

            bool handled = false;
            switch (rcKey)
            {
                case COSDManager.EKeys.Left:
                    handled = originalSource.MoveFocus(new TraversalRequest(FocusNavigationDirection.Left));
                    if (!handled) originalSource.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                    break;

                case COSDManager.EKeys.Up:
                    handled = originalSource.MoveFocus(new TraversalRequest(FocusNavigationDirection.Up));
                    if (!handled) originalSource.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                    break;

                case COSDManager.EKeys.Down:
                    handled = originalSource.MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));
                    if (!handled) originalSource.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    break;

                case COSDManager.EKeys.Right:
                    handled = originalSource.MoveFocus(new TraversalRequest(FocusNavigationDirection.Right));
                    if (!handled) originalSource.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    break;

                case COSDManager.EKeys.Back:
                    if (WindowModeSwitcher.WindowMode == EMainFormMode.Fullscreen)
                    {
                        WindowModeSwitcher.WindowMode = EMainFormMode.Window;

                        //it changes he focus (frame size/position change)
                        return true;
                    }
                    break;
            }
            return handled;
        }

        private void Content_OnRCCommand(object sender, RCCommandRoutedEventArgs e)
        {
            // Uses e.OriginalSource, the element that actually received the key, as the start
            // point for focus moves.
            e.Handled = HandleRCKey(e.OriginalSource, e.Key);
        }

        /// <summary>
        /// Depth-first search that returns the first ContentPresenter among the descendants of obj,
        /// testing each child before its own children. obj itself is not tested, and null comes
        /// back when no presenter is found.
        /// </summary>
        private static ContentPresenter FindVisualChild(DependencyObject obj)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child is ContentPresenter)
                {
                    return child as ContentPresenter;
                }
                else
                {
                    ContentPresenter childOfChild = FindVisualChild(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }

        private void VideoViewer_OnRCCommand(object sender, RCCommandRoutedEventArgs e)
        {
            // Back always raises Back but does not set e.Handled, so the key keeps routing.
            if (e.Key == COSDManager.EKeys.Back)
            {
                GoBack();
                return;
            }

            // OK on a tree item selects the current channel through the view model.
            if (e.OriginalSource is TreeViewItem && e.Key == COSDManager.EKeys.OK)
            {
                ViewModel.SelectCurrentChannel();
                e.Handled = true;
            }
        }

        private void WindowModeSwitcher_WindowModeChanged(object sender, EventArgs e)
        {
        }

        // Update VideoPanel dimensions
        private void VideoContent_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Only when the content is a video panel, this clears LocSizeChange on the list's
            // selected video panel.
            if (this.videoContent.Content is VideoPanelControl)
                VideoWindowList.Instance().SelectedVideoPanel.LocSizeChange = false;
        }

        #region ChannelsPanel event handlers

        private void ChannelsControl_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            // Same call that the Left key makes in Channels_OnRCCommand; the Back key passes true
            // instead.
            _viewModel.Channels.MoveBack(false);
        }

        private void SearchButton_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.Channels.ChannelsMode = ChannelsViewMode.Search;
        }

        // Handle OK key presses while cursor is over one of channel lists
        private void Channels_OnRCCommand(object sender, RCCommandRoutedEventArgs e)
        {
            // Only keys coming from a ListBox or a ListBoxItem are processed; all others pass
            // through untouched.
            if (!(e.OriginalSource is System.Windows.Controls.ListBox) && !(e.OriginalSource is ListBoxItem))
                return;

            if (e.Key == COSDManager.EKeys.OK)	// Play or select highlighted channel/group
            {
                // OK opens the highlighted item (plays a channel or enters a group) and marks the
                // key as handled.
                _viewModel.Channels.OpenSelected();
                e.Handled = true;
            }

            // Show node submenu
            else if (e.Key == COSDManager.EKeys.Right)
            {
                // Right opens the context menu for a channel node and opens any other item as if
                // OK were pressed; the event is never marked handled.
                // The sender is the side panel; the channel panel is the view of its content.
                if (_viewModel.Channels.SelectedItem is ChannelNodeViewModel)
                    ((ChannelsPanel)VisualTreeHelper.GetChild(FindVisualChild((DependencyObject)sender), 0)).ShowChannelMenu();

                else
                    _viewModel.Channels.OpenSelected();
            }

            // Navigate back
            else if (e.Key == COSDManager.EKeys.Back || e.Key == COSDManager.EKeys.Left)
                e.Handled = _viewModel.Channels.MoveBack(e.Key == COSDManager.EKeys.Back);

            //handle previous channel before first: switch to the last
            else if (e.Key == COSDManager.EKeys.Up || e.Key == COSDManager.EKeys.ChannelUp)
            {
                // Up moves one item and ChannelUp moves ten, clamped at 0: from index 4, ChannelUp
                // gives max(-6, 0) = 0. At index 0 the selection wraps to the last item only when
                // cyclic moving is enabled and the list is not empty; otherwise the key is left
                // unhandled.
                var pageOffset = e.Key == COSDManager.EKeys.Up ? 1 : 10;
                if (_viewModel.Channels.SelectedIndex > 0)
                {
                    _viewModel.Channels.SelectedIndex = Math.Max(_viewModel.Channels.SelectedIndex - pageOffset, 0);
                    e.Handled = true;
                }
                else
                {
                    if (ProgDvbNet.CMyOptions._m.UI.m_bСyclicMoving && _viewModel.Channels.CurrentList.Count > 0)
                    {
                        _viewModel.Channels.SelectedIndex = _viewModel.Channels.CurrentList.Count - 1;
                        e.Handled = true;
                    }
                }
            }
            else if (e.Key == COSDManager.EKeys.Down || e.Key == COSDManager.EKeys.ChannelDown)
            {
                // Down moves one and ChannelDown moves ten, clamped to the last index: with 12
                // items at index 7, ChannelDown gives min(17, 11) = 11. At the last item nothing
                // changes and the key is left unhandled; this direction never wraps.
                var pageOffset = e.Key == COSDManager.EKeys.Down ? 1 : 10;
                if (_viewModel.Channels.SelectedIndex < _viewModel.Channels.CurrentList.Count - 1)
                {
                    _viewModel.Channels.SelectedIndex = Math.Min(_viewModel.Channels.SelectedIndex + pageOffset,
                        _viewModel.Channels.CurrentList.Count - 1);
                    e.Handled = true;
                }
            }
            // Switch to channels corresponding to press number hotkeys
            else
            {
                // Digits 1 to 9 pick the first ChannelTreeViewModel whose Hotkey equals the digit,
                // then open it. Digit0 is not handled, items of other types are skipped, and with
                // no match the key stays unhandled.
                switch (e.Key)
                {
                    case COSDManager.EKeys.Digit1:
                    case COSDManager.EKeys.Digit2:
                    case COSDManager.EKeys.Digit3:
                    case COSDManager.EKeys.Digit4:
                    case COSDManager.EKeys.Digit5:
                    case COSDManager.EKeys.Digit6:
                    case COSDManager.EKeys.Digit7:
                    case COSDManager.EKeys.Digit8:
                    case COSDManager.EKeys.Digit9:
                        // Hack: Using the fact that enums are integer type under the hood
                        var hotkeyFromPressedKey = e.Key - COSDManager.EKeys.Digit0;
                        // Find first match
                        foreach (var index in Enumerable.Range(0, _viewModel.Channels.CurrentList.Count))
                        {
                            var channel = _viewModel.Channels.CurrentList[index] as ChannelTreeViewModel;
                            if (channel != null && channel.Hotkey == hotkeyFromPressedKey)
                            {
                                _viewModel.Channels.SelectedIndex = index;
                                _viewModel.Channels.OpenSelected();
                                e.Handled = true;
                                break;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the channel list from search mode to browse mode.
        /// </summary>
        private void TurnOffSearchMode()
        {
            _viewModel.Channels.ChannelsMode = ChannelsViewMode.Browse;
        }

        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Forwards the control's Loaded event to the view model.
            ViewModel.Loaded();
        }

        #region SearchPanel EventHandlers
        private void SearchPanel_OnRCCommand(object sender, RCCommandRoutedEventArgs e)
        {
            // Left leaves search mode first, but the key is still passed on below, where a Left
            // from a list calls MoveBack(false) and overwrites e.Handled with its result.
            if (e.Key == COSDManager.EKeys.Left)
            {
                TurnOffSearchMode();
                e.Handled = true;
            }

            Channels_OnRCCommand(sender, e);
        }
        #endregion

        private void ChannelsPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When the channel panel becomes visible, focus goes to its selected item; sender is
            // assumed to be a ChannelsPanel.
            if ((bool)e.NewValue)
            {
                (sender as ChannelsPanel).FocusSelectedItem();
            }
        }

        // Initialize slide in/out animations that use current dimensions.
        // There still need to be dedicated .xaml for both layouts
        // because Storyboards keep references to timelines (ResourceDictionary.Clone()
        // is a shallow copy) and resource copies share Storyboards.
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The video content is sized to the control before the animations are rebuilt from the
            // same ActualWidth and ActualHeight.
            videoContent.Width = ActualWidth;
            videoContent.Height = ActualHeight;

            InitAnimations();

            // Update AnimatedContentControl.AnimationMode
            LeftPanel.AnimationMode = ProgDvbNet.CMyOptions._m.UI.m_bRightMenu ? ContentAnimationMode.Right : ContentAnimationMode.Left;
            // Both panels get the same mode: Right when the right-menu option is set, Left
            // otherwise.
            RightPanel.AnimationMode = ProgDvbNet.CMyOptions._m.UI.m_bRightMenu ? ContentAnimationMode.Right : ContentAnimationMode.Left;
        }

        /// <summary>
        /// Rebuilds the enter and exit storyboards for the video content from the current size and
        /// attaches them to one trigger of its style. Called on every size change.
        /// </summary>
        private void InitAnimations()
        {
            double width = ActualWidth;
            double height = ActualHeight;

            // The names of the resources (Storyboards) are hardcoded into .xaml - order doesn't matter
            var lastResource = Resources.MergedDictionaries.Last();
            // Clones are stored back under the same keys in the last merged dictionary, so the
            // keyframe edits below affect only the new copies.
            var enterAnim = ((Storyboard)lastResource["Storyboard1"]).Clone();
            var exitAnim = ((Storyboard)lastResource["Storyboard2"]).Clone();
            lastResource["Storyboard1"] = enterAnim;
            lastResource["Storyboard2"] = exitAnim;

            var style = videoContent.Style;
            // The style is detached while its triggers are edited and reattached at the end.
            videoContent.Style = null;		// Avoids an exception about "Storyboard couldn't be frozen.."
            // The right-menu layout uses the style's last trigger; otherwise it uses the first.
            var action = ProgDvbNet.CMyOptions._m.UI.m_bRightMenu ? style.Triggers.Last() : style.Triggers.First();	// On enter animation
            // Clearing first keeps repeated resizes from stacking several BeginStoryboard actions
            // on the trigger.
            action.EnterActions.Clear(); action.ExitActions.Clear();
            action.EnterActions.Add(new BeginStoryboard { Storyboard = enterAnim });
            action.ExitActions.Add(new BeginStoryboard { Storyboard = exitAnim });


            // Setup new keyframes
            var frameSizeWidth = ((DoubleAnimationUsingKeyFrames)enterAnim.Children[0]).KeyFrames[0] as DiscreteDoubleKeyFrame;

            // Children are read by position: 0 is the size animation, 1 the horizontal one and 2
            // the vertical one. In the enter storyboard, keyframe 0 holds the visible value and
            // keyframe 1 the hidden value.
            var widthFrames = (DoubleAnimationUsingKeyFrames)enterAnim.Children[1];
            var frameTranslationWidthVisible = widthFrames.KeyFrames[0] as DiscreteDoubleKeyFrame;
            var frameTranslationWidthHidden = widthFrames.KeyFrames[1] as DiscreteDoubleKeyFrame;

            var heightFrames = (DoubleAnimationUsingKeyFrames)enterAnim.Children[2];
            var frameTranslationHeightVisible = heightFrames.KeyFrames[0] as DiscreteDoubleKeyFrame;
            var frameTranslationHeightHidden = heightFrames.KeyFrames[1] as DiscreteDoubleKeyFrame;

            var frameSizeWidthHidden = ((DoubleAnimationUsingKeyFrames)exitAnim.Children[0]).KeyFrames[0] as DiscreteDoubleKeyFrame;
            var frameTranslationWidthVisibleHidden = ((DoubleAnimationUsingKeyFrames)exitAnim.Children[1]).KeyFrames[0] as DiscreteDoubleKeyFrame;
            var frameTranslationHeightVisibleHidden = ((DoubleAnimationUsingKeyFrames)exitAnim.Children[2]).KeyFrames[0] as DiscreteDoubleKeyFrame;

            // For a 1920x1080 control without the right menu, the values become size 480, widths
            // 1920 and 1440, and heights 1080 and 810.
            frameSizeWidth.Value = ProgDvbNet.CMyOptions._m.UI.m_bRightMenu ? 0.0 : 480.0;
            frameTranslationWidthVisible.Value = width;
            frameTranslationWidthHidden.Value = width - 480.0;

            frameTranslationHeightVisible.Value = height;
            frameTranslationHeightHidden.Value = height - 270.0;

            // The exit animation sets the size to 0 and the translations back to the full width
            // and height.
            frameSizeWidthHidden.Value = 0.0;
            frameTranslationWidthVisibleHidden.Value = width;
            frameTranslationHeightVisibleHidden.Value = height;

            // The edited style is reattached only after the storyboards and triggers have been
            // updated.
            videoContent.Style = style;		// See above
        }
    }
}
