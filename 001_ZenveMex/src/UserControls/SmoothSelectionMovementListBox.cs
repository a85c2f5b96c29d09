/*
 * Keeps a separate selection overlay, the template's PART_Selection content control on
 * PART_Canvas, sized and placed over the selected item's container, and slides it there with a 200
 * ms eased animation when animations are enabled. GetSelection does the core work: it converts the
 * container's top-left corner into canvas coordinates by way of screen coordinates.
 * UpdateSelectionPosition applies that result, and ShowSelection also makes the overlay visible.
 * Gaining focus shows the overlay and losing focus hides it, while size, scroll and selection
 * changes move it. When the container is not loaded yet, the _showSelectionWhenLoaded flag and
 * one-shot Loaded handlers put off showing it until the container loads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using ProgDvbNet;
using ProgDvbCommon;

namespace ZenveMex.UserControls
{
    /// <summary>
    /// A ListBox with a special selection template that slides between the items when the selection is changed.
    /// </summary>
    [TemplatePart(Name = "PART_Selection", Type = typeof(ContentControl))]
    [TemplatePart(Name = "PART_Canvas", Type = typeof(Canvas))]
    [TemplatePart(Name = "PART_ScrollViewer", Type = typeof(ScrollViewer))]
    public class SmoothSelectionMovementListBox : ListBox
    {
        public static readonly DependencyProperty SelectionTemplateProperty;
        /// <summary>
        /// Defaults to false. Its change callback shows the overlay when the value becomes true and
        /// hides it when it becomes false.
        /// </summary>
        public static readonly DependencyProperty IsSelectionVisibleProperty;

        /// <summary>
        /// Resolved from the template in OnApplyTemplate and null if the template lacks the part.
        /// Every method that touches the overlay checks it or runs only after GetSelection has
        /// found it.
        /// </summary>
        private ContentControl _selectionTemplate;
        /// <summary>
        /// Null before the first slide and again after the selection is cleared. SlideToSelection
        /// uses null to place the overlay without a slide and then records the item.
        /// </summary>
        private object _oldSelection;
        /// <summary>
        /// Index of the previous selection. OnSelectionChanged updates it only after
        /// SlideToSelection has compared it with the new index to detect a wrap between the first
        /// and last items.
        /// </summary>
        private int _oldSelectedIndex;
        private Canvas _canvas;
        private ScrollViewer _scrollViewer;
        /// <summary>
        /// True only while FocusSelectedItem runs, so the LostFocus handler does not hide the
        /// overlay in the middle of moving focus to an item.
        /// </summary>
        private bool _isFocusingSelectedItem;
        /// <summary>
        /// Set when the overlay could not be placed, for example because the container was not
        /// loaded. The scroll handler checks it to retry, and HideSelection clears it so a pending
        /// show is dropped.
        /// </summary>
        private bool _showSelectionWhenLoaded;
        /// <summary>
        /// Set when the selection becomes empty, so the next non-empty selection slides into view
        /// even though the overlay is not visible.
        /// </summary>
        private bool _isInternalHidden = false;
        /// <summary>
        /// Milliseconds, used for both eased animations and for the storyboard that holds them.
        /// </summary>
        double animationDuration = 200;

        static SmoothSelectionMovementListBox()
        {
            SelectionTemplateProperty =
                        DependencyProperty.Register("SelectionTemplate", typeof(DataTemplate), typeof(SmoothSelectionMovementListBox),
                        new UIPropertyMetadata(null));

            IsSelectionVisibleProperty =
                        DependencyProperty.Register("IsSelectionVisible", typeof(bool), typeof(SmoothSelectionMovementListBox),
                        new UIPropertyMetadata(false, PropertyChangedCallback));

            // Makes WPF look up the default style keyed by this type, and that style's template
            // must provide the three named parts.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SmoothSelectionMovementListBox),
                        new FrameworkPropertyMetadata(typeof(SmoothSelectionMovementListBox)));
        }

        public SmoothSelectionMovementListBox()
        {
            GotFocus += SmoothSelectionMovementListBox_GotFocus;
            LostFocus += SmoothSelectionMovementListBox_LostFocus;
            SizeChanged += SmoothSelectionMovementListBox_SizeChanged;
        }

        void SmoothSelectionMovementListBox_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Only the container half of the result matters here: a selected item that has a
            // generated container.
            var result = GetSelection();

            // When the list has focus the overlay is shown and repositioned. Otherwise it is only
            // repositioned and keeps its current visibility.
            if (IsFocused && result.Item1 != null)
                ShowSelection();
            else
                UpdateSelectionPosition();
        }

        void SmoothSelectionMovementListBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (_isFocusingSelectedItem)
            {
                // developer note: this is related to the FocusSelectedItem method. For some reason,
                // the ListBox loses focus a millisecond after it has been gained.
                return;
            }

            // Also clears any pending deferred show.
            HideSelection();
        }

        void SmoothSelectionMovementListBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // No overlay is shown while the application-wide closing flag is set.
            if (!ZenveMex.Common.StateManager.bClosing)
                ShowSelection();
        }

        public void HideSelection()
        {
            if (_selectionTemplate != null)
            {
                _selectionTemplate.Visibility = Visibility.Hidden;
                // Cleared together with the hide so that a later scroll does not bring back an
                // overlay that was hidden on purpose.
                _showSelectionWhenLoaded = false;
            }
        }

        public void SlideToSelection()
        {
            try
            {
                if (DesignerProperties.GetIsInDesignMode(this))
                    return;

                // A move between the ends of the list counts as a jump rather than a slide. With
                // 10 items, going from index 0 to 9 or from 9 to 0 gives true, so the overlay does
                // not sweep across the whole list.
                var justDoUpdate = (_oldSelectedIndex == 0 && SelectedIndex == Items.Count - 1) ||
                                        (SelectedIndex == 0 && _oldSelectedIndex == Items.Count - 1);


                // First placement: the overlay is put directly on the item and the item is
                // remembered, with no animation.
                if (_oldSelection == null)
                {
                    ShowSelection();
                    _oldSelection = SelectedItem;
                    _oldSelectedIndex = SelectedIndex;
                    return;
                }

                // Sets the overlay's size and visibility before moving it. If the container isn't
                // ready, this leaves the deferred-show flag set.
                ShowSelection();

                var result = GetSelection();
                // No point means the container is missing or not yet loaded. The scroll handler or
                // a Loaded handler retries later.
                if (result.Item2 == null)
                    return;

                // if settings is without animation, selection is seek to selected item

                if (!CMyOptions._m.UI.m_bAnimation)
                {
                    // With animations turned off, every selection change becomes an immediate jump
                    // to the target.
                    justDoUpdate = true;
                }

                StartSelectionMovementAnimation(result.Item2.Value, justDoUpdate);
            }
            catch (Exception ex)
            {
                UILog.Log("SlideToSelection excep:" + ex.Message);
            }

        }

        private void StartSelectionMovementAnimation(Point tl, bool justDoUpdate)
        {
            // Returns without moving when animations are off and a slide was requested. A jump
            // request still goes ahead.
            if (!CMyOptions._m.UI.m_bAnimation && !justDoUpdate)
                return;

            var ce = new CircleEase() { EasingMode = EasingMode.EaseOut };
            var ce2 = new CircleEase() { EasingMode = EasingMode.EaseOut };

            DoubleAnimation animationTop;
            DoubleAnimation animationLeft;

            if (justDoUpdate)
            {
                // From and To are both the target, so the left and top hold the target value for
                // the whole duration and the overlay appears there at once.
                animationTop = new DoubleAnimation(tl.Y, tl.Y, new Duration(TimeSpan.FromMilliseconds(animationDuration)))
                {
                    EasingFunction = ce2
                };
                animationLeft = new DoubleAnimation(tl.X, tl.X, new Duration(TimeSpan.FromMilliseconds(animationDuration)))
                {
                    EasingFunction = ce
                };
            }
            else
            {
                // Only To is given, so each animation starts from the overlay's current left or
                // top and eases out toward the target.
                animationTop = new DoubleAnimation(tl.Y, new Duration(TimeSpan.FromMilliseconds(animationDuration)))
                {
                    EasingFunction = ce2
                };
                animationLeft = new DoubleAnimation(tl.X, new Duration(TimeSpan.FromMilliseconds(animationDuration)))
                {
                    EasingFunction = ce
                };
            }

            var storyboard = new Storyboard();

            storyboard.Children.Add(animationLeft);
            storyboard.Children.Add(animationTop);
            storyboard.Duration = new Duration(TimeSpan.FromMilliseconds(animationDuration));

            // Attached-property paths, so the animations drive the overlay's Canvas.Left and
            // Canvas.Top inside PART_Canvas.
            Storyboard.SetTargetProperty(animationLeft, new PropertyPath("(Canvas.Left)"));
            Storyboard.SetTargetProperty(animationTop, new PropertyPath("(Canvas.Top)"));

            animationTop.Freeze();
            animationLeft.Freeze();
            storyboard.Freeze();

            // Runs the storyboard on the overlay itself, which becomes the target of both
            // animations.
            _selectionTemplate.BeginStoryboard(storyboard);
        }

        /// <summary>
        /// Returns one of three shapes: (null, null) when there is no overlay, selection, container
        /// or usable coordinates; (container, null) when the container exists but is not loaded;
        /// (container, point) with the container's top-left in canvas coordinates.
        /// </summary>
        private Tuple<ListBoxItem, Point?> GetSelection()
        {
            if (_selectionTemplate == null || SelectedIndex == -1)
                return new Tuple<ListBoxItem, Point?>(null, null);

            var selectedItem = SelectedItem;


            if (selectedItem == null)
                return new Tuple<ListBoxItem, Point?>(null, null);

            //if we don't find the item, maybe the item is not fully loaded
            var container = ItemContainerGenerator.ContainerFromItem(selectedItem) as ListBoxItem;

            // The container can be missing when the item has not been generated yet, for example
            // when it is scrolled out of a virtualized panel.
            if (container == null)
                return new Tuple<ListBoxItem, Point?>(null, null);

            if (!container.IsLoaded)
            {
                // Records that a show is still owed, so the scroll handler can retry once the
                // container loads.
                _showSelectionWhenLoaded = true;
                return new Tuple<ListBoxItem, Point?>(container, null);
            }


            Point pListBoxCanvasTopLeft;

            try
            {
                // Maps the container's origin to the screen and back into the canvas, which works
                // even though the container and the canvas sit in different parts of the visual
                // tree.
                pListBoxCanvasTopLeft = _canvas.PointFromScreen(container.PointToScreen(new Point(0, 0)));
            }
            catch
            {
                // PointToScreen and PointFromScreen throw when a visual is not connected to a
                // presentation source, so such a failure is reported as "no selection".
                return new Tuple<ListBoxItem, Point?>(null, null);
            }

            var result = new Tuple<ListBoxItem, Point?>(container, pListBoxCanvasTopLeft);
            return result;
        }

        /// <summary>
        /// Returns true only when a loaded container was found and the overlay now matches its size
        /// and canvas position. It never changes visibility.
        /// </summary>
        private bool UpdateSelectionPosition()
        {
            var result = GetSelection();
            var selectedItem = result.Item1;
            if (selectedItem == null || !result.Item2.HasValue)
                return false;

            var pListBoxCanvasTopLeft = result.Item2.Value;

            _selectionTemplate.Width = selectedItem.ActualWidth;
            _selectionTemplate.Height = selectedItem.ActualHeight;
            // Sets local values. While a held storyboard animates these properties, the animated
            // value takes precedence over them.
            _selectionTemplate.SetValue(Canvas.LeftProperty, pListBoxCanvasTopLeft.X);
            _selectionTemplate.SetValue(Canvas.TopProperty, pListBoxCanvasTopLeft.Y);

            return true;
        }

        public void ShowSelection()
        {

            // Returns false both when nothing is selected and when the container is not ready.
            // Either case leaves the deferred-show flag set.
            bool res = UpdateSelectionPosition();
            if (res && _selectionTemplate != null)
            {
                if (_selectionTemplate.Visibility != Visibility.Visible)
                {
                    _selectionTemplate.Visibility = Visibility.Visible;
                }
                return;
            }


            // Retried later by the scroll handler or by a Loaded handler on the container.
            _showSelectionWhenLoaded = true;
        }

        /// <summary>
        /// Focuses the currently selected list item, if it is avaliable.
        /// </summary>
        public virtual void FocusSelectedItem()
        {
            // Stays set through the focus calls below, and the finally block clears it on every
            // exit path, early returns included.
            _isFocusingSelectedItem = true;

            try
            {
                // The list takes focus before the item, and its GotFocus handler shows the
                // overlay.
                if (!IsFocused)
                {
                    Focus();
                    Keyboard.Focus(this);
                }

                if (Items.Count == 0)
                {
                    //listBox can be empty, so - nothing do do
                    return;
                }

                if (SelectedIndex == -1)
                {
                    //listbox - not selected
                    return;
                }

                // Can be null when virtualization has not created the selected item's container.
                var container = ItemContainerGenerator.ContainerFromIndex(SelectedIndex);
                if (container == null || !(container is ListBoxItem))
                {
                    if (SelectedIndex == -1)
                        return;

                    // Scrolling the item into view generates its container, so the lookup below
                    // can succeed. SelectedIndex is checked again on both sides of this call in
                    // case it has become -1.
                    ScrollIntoView(SelectedItem);

                    if (SelectedIndex == -1)
                        return;

                    //there is a problem! sometimes this is null 
                    container = ItemContainerGenerator.ContainerFromIndex(SelectedIndex);
                }

                // If the container is still missing, only the list itself keeps focus.
                if (container is ListBoxItem)
                    ((ListBoxItem)container).Focus();
            }
            finally
            {
                _isFocusingSelectedItem = false;
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);

            // An empty selection drops the remembered item and marks the overlay as hidden
            // internally. The overlay's visibility is not changed here.
            if (SelectedItem == null)
            {
                _oldSelection = null;
                _isInternalHidden = true;
                return;
            }


            // Moves focus into the list and onto the item before the overlay is moved. The
            // _isFocusingSelectedItem guard keeps LostFocus from hiding it meanwhile.
            FocusSelectedItem();

            if (_selectionTemplate != null)
            {
                // Slides when the overlay is on screen or was hidden by a cleared selection.
                // Otherwise it only keeps the hidden overlay's position current.
                if (_selectionTemplate.IsVisible || _isInternalHidden)
                {
                    _isInternalHidden = false;
                    SlideToSelection();
                }
                else
                {
                    UpdateSelectionPosition();
                }
            }

            // Updated last, because SlideToSelection must still see the previous index for its
            // wrap check.
            _oldSelectedIndex = SelectedIndex;
        }

        /// <summary>
        /// Each template part resolves to null when the template lacks it. The overlay starts
        /// visible only if the list already has focus and the selected item's container exists.
        /// </summary>
        public override void OnApplyTemplate()
        {
            _selectionTemplate = Template.FindName("PART_Selection", this) as ContentControl;
            _canvas = Template.FindName("PART_Canvas", this) as Canvas;
            _scrollViewer = Template.FindName("PART_ScrollViewer", this) as ScrollViewer;

            if (_scrollViewer != null)
            {
                _scrollViewer.ScrollChanged += ScrollViewer_ScrollChanged;
            }

            // At this point the result is used only to learn whether a selected container exists.
            var result = GetSelection();

            if (_selectionTemplate != null)
            {
                var b = IsFocused && result.Item1 != null;
                _selectionTemplate.Visibility = b ? Visibility.Visible : Visibility.Hidden;
            }

            base.OnApplyTemplate();
        }

        /// <summary>
        /// Scrolling moves the item containers but not the canvas overlay, so the overlay follows
        /// here.
        /// </summary>
        void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (_selectionTemplate != null && _selectionTemplate.IsVisible)
            {
                var result = GetSelection();
                // Follows only while the list or the selected item has focus. Otherwise a visible
                // overlay stays where it is.
                if (result.Item1 != null && (IsFocused || result.Item1.IsFocused))
                {
                    if (result.Item1.IsLoaded)
                    {
                        if (IsFocused || result.Item1.IsFocused)
                        {
                            SlideToSelection();
                        }
                    }
                    else
                    {
                        try
                        {
                            // Removing before adding keeps exactly one subscription, even when
                            // many scroll events arrive before the container loads.
                            result.Item1.Loaded -= ItemContainerLoaded;
                            result.Item1.Loaded += ItemContainerLoaded;
                        }
                        catch
                        {
                            result.Item1.Loaded += ItemContainerLoaded;
                        }
                    }
                }
            }
            else if (_selectionTemplate != null && !_selectionTemplate.IsVisible && _showSelectionWhenLoaded)
            {
                // Cleared before ShowSelection, so a set flag afterwards means that this attempt
                // failed too.
                _showSelectionWhenLoaded = false;
                ShowSelection();
                if (_showSelectionWhenLoaded)
                {
                    var result = GetSelection();
                    if (result.Item1 != null)
                    {
                        _showSelectionWhenLoaded = false;
                        // The flag is cleared and the show is handed to a one-shot Loaded handler
                        // on the container.
                        result.Item1.Loaded += ItemContainerLoaded2;
                    }
                }
            }
        }

        /// <summary>
        /// Detaches itself first, so each subscription shows the overlay at most once.
        /// </summary>
        private void ItemContainerLoaded2(object sender, RoutedEventArgs routedEventArgs)
        {
            ((ListBoxItem)sender).Loaded -= ItemContainerLoaded2;
            ShowSelection();
        }

        /// <summary>
        /// Detaches itself first, then slides to the selection now that the container has a layout
        /// position.
        /// </summary>
        private void ItemContainerLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            ((ListBoxItem)sender).Loaded -= ItemContainerLoaded;
            SlideToSelection();
        }

        public DataTemplate SelectionTemplate
        {
            get { return (DataTemplate)GetValue(SelectionTemplateProperty); }
            set { SetValue(SelectionTemplateProperty, value); }
        }

        public bool IsSelectionVisible
        {
            get { return (bool)GetValue(IsSelectionVisibleProperty); }
            set { SetValue(IsSelectionVisibleProperty, value); }
        }

        private static void PropertyChangedCallback(DependencyObject s, DependencyPropertyChangedEventArgs e)
        {
            var listBox = (SmoothSelectionMovementListBox)s;

            if (listBox.IsSelectionVisible)
            {
                listBox.ShowSelection();
            }
            else
            {
                listBox.HideSelection();
            }
        }
    }
}
