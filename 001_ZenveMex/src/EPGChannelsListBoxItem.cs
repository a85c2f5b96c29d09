/*
 * Represents one channel row of the EPG grid as a ListBoxItem whose template holds a channel
 * header, a programme list and a record list, all fed through the dependency properties declared
 * here. Once the template is applied, it finds those parts, copies the programme list's width into
 * ViewSize, and builds a context menu for the programme selected in that list. The menu is
 * prepared either when WPF raises ContextMenuOpening or when the remote Info key arrives; in the
 * remote case it is also opened here. Its items invoke the bound Record, SetReminder and Watch
 * commands, or a local cancel command that closes the menu.
 */
using System; 
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZenveMex.Common;
using ZenveMex.Misc;
using ZenveMex.UserControls;
using ZenveMex.ViewModels;
using ProgDvbNet;

namespace ZenveMex
{
  public class EPGChannelsListBoxItem : ListBoxItem
  {
    /// <summary>
    /// Defaults to 400, the same default EpgGrid uses for its channel-name column width; the change
    /// callback does nothing.
    /// </summary>
    public static readonly DependencyProperty ChNamesWidthProperty = DependencyProperty.Register("ChNamesWidth", typeof(double), typeof(EPGChannelsListBoxItem), new UIPropertyMetadata(400.0,
        delegate(DependencyObject s, DependencyPropertyChangedEventArgs e)
        { }));

    public static readonly DependencyProperty StartViewDateProperty = DependencyProperty.Register("StartViewDate", typeof(DateTime), typeof(EPGChannelsListBoxItem), new UIPropertyMetadata(DateTime.MinValue));
    /// <summary>
    /// Registered with metadata that sets no default, so IsCurrent starts false, Scale and ViewSize
    /// start at zero, and the list and command properties start null until they are set or bound.
    /// </summary>
    public static readonly DependencyProperty IsCurrentProperty = DependencyProperty.Register("IsCurrent", typeof(bool), typeof(EPGChannelsListBoxItem), new UIPropertyMetadata());
    public static readonly DependencyProperty ScaleProperty = DependencyProperty.Register("Scale", typeof(int), typeof(EPGChannelsListBoxItem), new UIPropertyMetadata());
    public static readonly DependencyProperty ViewSizeProperty = DependencyProperty.Register("ViewSize", typeof(double), typeof(EPGChannelsListBoxItem), new UIPropertyMetadata());
    public static readonly DependencyProperty VisibleTelecastListProperty = DependencyProperty.Register("VisibleTelecastList", typeof(IEnumerable), typeof(EPGChannelsListBoxItem), new UIPropertyMetadata());
    public static readonly DependencyProperty RecordListProperty = DependencyProperty.Register("RecordList", typeof(IEnumerable), typeof(EPGChannelsListBoxItem), new UIPropertyMetadata());
    public static readonly DependencyProperty SelectedTelecastProperty = DependencyProperty.Register("SelectedTelecast", typeof(object), typeof(EPGChannelsListBoxItem), new UIPropertyMetadata(null));
    public static readonly DependencyProperty NumberProperty = DependencyProperty.Register("Number", typeof(int), typeof(EPGChannelsListBoxItem), new UIPropertyMetadata(0));
    public static readonly DependencyProperty ChannelNameProperty = DependencyProperty.Register("ChannelName", typeof(string), typeof(EPGChannelsListBoxItem), new UIPropertyMetadata(string.Empty));
    public static readonly DependencyProperty WatchCommandProperty = DependencyProperty.Register("WatchCommand", typeof(ICommand), typeof(EPGChannelsListBoxItem), new UIPropertyMetadata());
    public static readonly DependencyProperty EditDeleteCommandProperty = DependencyProperty.Register("EditDeleteCommand", typeof(ICommand), typeof(EPGChannelsListBoxItem), new UIPropertyMetadata());
    public static readonly DependencyProperty RecordCommandProperty = DependencyProperty.Register("RecordCommand", typeof(ICommand), typeof(EPGChannelsListBoxItem), new UIPropertyMetadata());
    public static readonly DependencyProperty SetReminderCommandProperty = DependencyProperty.Register("SetReminderCommand", typeof(ICommand), typeof(EPGChannelsListBoxItem), new UIPropertyMetadata());
    

    private Border _chanelHeader;
    private ListBox _epgRowContent;
    private ListBox _epgRowRecordContent;
    /// <summary>
    /// Backs the Cancel entry of every context menu built here; running it closes the programme
    /// list's menu if that menu is open.
    /// </summary>
    private readonly ICommand _cancelCommand;

    public EPGChannelsListBoxItem()
    {
      _cancelCommand = new DelegateCommand(CancelContextMenu);

      ContextMenuOpening += EpgTableItem_ContextMenuOpening;
      ContextMenuClosing += EpgTableItem_ContextMenuClosing;
      // Registered for each instance at construction rather than on Loaded.
      RemoteControl.AddRCCommandHandler(this, EpgTableItem_OnRCCommand);
    }

    void EpgTableItem_OnRCCommand(object sender, RCCommandRoutedEventArgs e)
    {
      // Only the Info key is consumed here; every other remote key is left unhandled so it can
      // travel on.
      if (e.Key == COSDManager.EKeys.Info)
      {
        OpenContextMenu(false);
        e.Handled = true;
      }
    }

    /// <summary>
    /// isByRightKey is true when called from ContextMenuOpening, where WPF is already opening the
    /// menu, so only the remote path (false) sets IsOpen itself. If no menu model could be built,
    /// nothing is opened.
    /// </summary>
    void OpenContextMenu(bool isByRightKey)
    {
      if (InitAndSetVM(isByRightKey) != null)
      {
        if (!isByRightKey)
        {
          _epgRowContent.ContextMenu.IsOpen = true;
        }
      }
    }
      void EpgTableItem_ContextMenuClosing(object sender, ContextMenuEventArgs e)
    {
     
    }

    /// <summary>
    /// Right-click path: fills the menu's data before WPF shows it.
    /// </summary>
    void EpgTableItem_ContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
      OpenContextMenu(true);
    }

    /// <summary>
    /// Checks both for a missing menu and for one already closed, so running Cancel twice does
    /// nothing the second time.
    /// </summary>
    void CancelContextMenu(object obj)
    {
      if(_epgRowContent.ContextMenu != null)
        if (_epgRowContent.ContextMenu.IsOpen)
        {
          _epgRowContent.ContextMenu.IsOpen = false;
        }
    }

    void EpgRowContent_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      // The visible width of the programme strip is pushed into ViewSize so bindings can scale
      // programmes to it; set as a current value, so the style's binding stays and hands it on.
      SetCurrentValue(ViewSizeProperty, e.NewSize.Width);
    }

    /// <summary>
    /// Marks this row as the current channel.
    /// </summary>
    void ChannelHeader_PreviewMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      IsCurrent = true;
    }

    /// <summary>
    /// Builds a fresh menu model for the selected programme and anchors the programme list's
    /// context menu to that programme's container. It returns null and leaves the menu untouched
    /// when the template part is missing, nothing is selected, or the selected item has no
    /// generated container (for instance when it is virtualised away).
    /// </summary>
    EpgEventContextMenuViewModel InitAndSetVM(bool byRightKey)
    {
      if (_epgRowContent == null)
        return null;
      object item = _epgRowContent.SelectedItem;
      if (item == null)
        return null;
      ListBoxItem listBoxItem = _epgRowContent.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;
      if (listBoxItem == null)
        return null;
      Point mouse = Mouse.GetPosition(listBoxItem);
      Point lb = listBoxItem.PointToScreen(new Point());
      _epgRowContent.PointFromScreen(lb);
      // Relative placement measures the offsets from the container's top-left corner, which is why
      // they are built from the mouse position inside that container.
      ContextMenuService.SetPlacementTarget(_epgRowContent.ContextMenu, listBoxItem);
      ContextMenuService.SetPlacement(_epgRowContent.ContextMenu, System.Windows.Controls.Primitives.PlacementMode.Relative);

      EpgEventContextMenuViewModel menu = new EpgEventContextMenuViewModel();
      bool isCur = false;
      // isCur is false here, so the reminder item gets true and the watch item gets false as its
      // third argument, while record and cancel always get true. Each item also carries a remote
      // key and the command it runs.
      menu.Items.Add(new EpgEventContextMenuItemViewModel(Loc.GetWpfString("EpgEventContext.Record"), ProgDvbNet.COSDManager.EKeys.Record, true, RecordCommand));
      menu.Items.Add(new EpgEventContextMenuItemViewModel(Loc.GetWpfString("EpgEventContext.SetAReminder"), ProgDvbNet.COSDManager.EKeys.Input1, !isCur, SetReminderCommand));
      menu.Items.Add(new EpgEventContextMenuItemViewModel(Loc.GetWpfString("EpgEventContext.Watch"), ProgDvbNet.COSDManager.EKeys.Input2, isCur, WatchCommand));
      menu.Items.Add(new EpgEventContextMenuItemViewModel(Loc.GetWpfString("Common.Cancel"), ProgDvbNet.COSDManager.EKeys.Cancel, true, _cancelCommand));

      Point p = Application.Current.MainWindow.PointToScreen(new Point(0, Application.Current.MainWindow.ActualHeight));
      double fBottom = p.Y;
      double fHeight = listBoxItem.ActualHeight;
      const double MenuItemOffset = 28.5;

      // Worked example with MenuItemOffset 28.5: the mouse at (40, 10) inside a container 90 high
      // gives a vertical offset of -10 + 90 - 28.5 = 51.5 and a horizontal offset of -40 - 28.5 =
      // -68.5.
      ContextMenuService.SetVerticalOffset(_epgRowContent.ContextMenu, -mouse.Y + fHeight - MenuItemOffset);
      ContextMenuService.SetHorizontalOffset(_epgRowContent.ContextMenu, - mouse.X  - MenuItemOffset);

      // Replacing the DataContext rebinds the menu to the newly built items; selecting the first
      // item (Record) gives remote navigation a starting point.
      _epgRowContent.ContextMenu.DataContext = menu;
      menu.Items[0].IsSelected = true;
      return menu;
    }

    /// <summary>
    /// Unhooking the old programme list first keeps a re-applied template from leaving SizeChanged
    /// attached to a part that is no longer shown. The new part, if present, is hooked after the
    /// lookup.
    /// </summary>
    public override void OnApplyTemplate()
    {
      if (_epgRowContent != null)
        _epgRowContent.SizeChanged -= EpgRowContent_SizeChanged;

      base.OnApplyTemplate();

      _chanelHeader = Template.FindName("PART_ChanelHeader", this) as Border;
      _epgRowContent = Template.FindName("PART_EpgRowContent", this) as ListBox;
      if (_epgRowContent != null)
        _epgRowContent.SizeChanged += EpgRowContent_SizeChanged;

      _epgRowRecordContent = Template.FindName("PART_EpgRowRecordContent", this) as ListBox;
    }

    public double ChNamesWidth
    {
      get { return (double)GetValue(ChNamesWidthProperty); }
      set { SetValue(ChNamesWidthProperty, value); }
    }

    public DateTime StartViewDate
    {
      get { return (DateTime)GetValue(StartViewDateProperty); }
      set { SetValue(StartViewDateProperty, value); }
    }

    public bool IsCurrent
    {
      get { return (bool)GetValue(IsCurrentProperty); }
      set { SetValue(IsCurrentProperty, value); }
    }

    public int Scale
    {
      get { return (int)GetValue(ScaleProperty); }
      set { SetValue(ScaleProperty, value); }
    }

    /// <summary>
    /// Normally written by EpgRowContent_SizeChanged with the programme list's current width rather
    /// than set by callers.
    /// </summary>
    public double ViewSize
    {
      get { return (double)GetValue(ViewSizeProperty); }
      set { SetValue(ViewSizeProperty, value); }
    }

    public IEnumerable VisibleTelecastList
    {
      get { return (IEnumerable)GetValue(VisibleTelecastListProperty); }
      set { SetValue(VisibleTelecastListProperty, value); }
    }

    public IEnumerable RecordList
    {
      get { return (IEnumerable)GetValue(RecordListProperty); }
      set { SetValue(RecordListProperty, value); }
    }

    public object SelectedTelecast
    {
      get { return GetValue(SelectedTelecastProperty); }
      set { SetValue(SelectedTelecastProperty, value); }
    }

    public int Number
    {
      get { return (int)GetValue(NumberProperty); }
      set { SetValue(NumberProperty, value); }
    }

    public string ChannelName
    {
      get { return (string)GetValue(ChannelNameProperty); }
      set { SetValue(ChannelNameProperty, value); }
    }

    public ICommand WatchCommand
    {
      get { return (ICommand)GetValue(WatchCommandProperty); }
      set { SetValue(WatchCommandProperty, value); }
    }

    public ICommand EditDeleteCommand
    {
      get { return (ICommand)GetValue(EditDeleteCommandProperty); }
      set { SetValue(EditDeleteCommandProperty, value); }
    }

    public ICommand RecordCommand
    {
      get { return (ICommand)GetValue(RecordCommandProperty); }
      set { SetValue(RecordCommandProperty, value); }
    }

    public ICommand SetReminderCommand
    {
      get { return (ICommand)GetValue(SetReminderCommandProperty); }
      set { SetValue(SetReminderCommandProperty, value); }
    }
  }
}
