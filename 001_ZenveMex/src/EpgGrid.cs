/*
 * Hosts the EPG grid: a templated control whose template supplies a time line, the channel-row
 * list and two caption texts, configured from the dependency properties here. When the template is
 * applied, it sizes the time line, indents it by the channel-name column width, and fills the
 * captions with localized text; later ChNamesWidth changes move the time line again. While loaded,
 * it passes remote keys to the EPGGridViewModel in its DataContext and hands that model a callback
 * that focuses the row list. It also measures a minimum telecast text width from the telecast font
 * whenever the font size or family changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using System.Windows.Threading;
using ProgDvbNet;
using ZenveMex.Common;
using ZenveMex.UserControls;
using ZenveMex.ViewModels;
using ZenveMex.Misc;

namespace ZenveMex
{
  [TemplatePart(Name = "PART_TimeLine", Type = typeof(TimeLine))]
  [TemplatePart(Name = "PART_GridRows", Type = typeof(EPGChannelsListBox))]
  [TemplatePart(Name = "PART_TextOutOf", Type = typeof(TextBlock))]
  [TemplatePart(Name = "PART_TextChannels", Type = typeof(TextBlock))]
  public class EpgGrid : Control
  {
    
    public EpgGrid()
    {
      // Runs before any property is set, so the first measurement uses the default family and size
      // 36; later changes redo it through the property callbacks.
      UpdateMinWidthForTelecastText();
      DefaultStyleKey = typeof(EpgGrid);
      Loaded += EpgGrid_Loaded;
      Unloaded += EpgGrid_UnLoaded;
    }

    /// <summary>
    /// Relies on OnApplyTemplate having found PART_GridRows; the result is true whether or not
    /// focus actually moved.
    /// </summary>
    bool MyFocus()
    {
      _gridRows.Focus();
      return true;
    }

    void EpgGrid_Loaded(object sender, RoutedEventArgs e)
    {
      // Paired with the removal in EpgGrid_UnLoaded, so each load/unload cycle adds one handler
      // and removes one.
      RemoteControl.AddRCCommandHandler(this, EpgGrid_OnRCCommand);

      // _vm is captured at load time, whereas the remote handler reads DataContext afresh on every
      // key.
      _vm = this.DataContext as EPGGridViewModel;
      if ( _vm != null )
      {
        _vm.OnFocus = MyFocus;
      }
    }

    void EpgGrid_UnLoaded(object sender, RoutedEventArgs e)
    {
      // Clears the callback so the model stops calling into a grid that is no longer loaded.
      if (_vm != null)
      {
        _vm.OnFocus = null;
      }
      RemoteControl.RemoveRCCommandHandler(this, EpgGrid_OnRCCommand);
    }

    /// <summary>
    /// The callback keeps the time line starting just right of the channel-name column: a width of
    /// 400 gives a left margin of 401 and a fixed right margin of 15. Before the template is
    /// applied _timeLine is null, and OnApplyTemplate then sets the same margin.
    /// </summary>
    public static readonly DependencyProperty ChNamesWidthProperty = DependencyProperty.Register("ChNamesWidth", typeof(double), typeof(EpgGrid), new UIPropertyMetadata(400.0,
        delegate(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
          var epgGrid = o as EpgGrid;
          if (epgGrid == null)
            return;

          double newValue = (double)e.NewValue;
          if (epgGrid._timeLine != null)
            epgGrid._timeLine.Margin = new Thickness(newValue + 1, 0, 15, 0);
        }));

    public static readonly DependencyProperty ItemHeightProperty = DependencyProperty.Register("ItemHeight", typeof(double), typeof(EpgGrid), new UIPropertyMetadata(90.0, 
        delegate(DependencyObject s, DependencyPropertyChangedEventArgs e)
        {
        }));
    /// <summary>
    /// These defaults are computed once, when the static fields are initialised, so Today and Now
    /// reflect the moment the class was first used, not the moment each grid is created.
    /// </summary>
    public static readonly DependencyProperty MinDateProperty = DependencyProperty.Register("MinDate", typeof(DateTime), typeof(EpgGrid), new UIPropertyMetadata(DateTime.Today));
    public static readonly DependencyProperty MaxDateProperty = DependencyProperty.Register("MaxDate", typeof(DateTime), typeof(EpgGrid), new UIPropertyMetadata(DateTime.Today.AddDays(1)));
    public static readonly DependencyProperty CurrentDateProperty = DependencyProperty.Register("CurrentDate", typeof(DateTime), typeof(EpgGrid), new UIPropertyMetadata(DateTime.Now));
    public static readonly DependencyProperty TimeLineHeightProperty = DependencyProperty.Register("TimeLineHeight", typeof(double), typeof(EpgGrid), new UIPropertyMetadata(90.0));
    public static readonly DependencyProperty StartViewDateProperty = DependencyProperty.Register("StartViewDate", typeof(DateTime), typeof(EpgGrid), new UIPropertyMetadata(DateTime.Today));
    public static readonly DependencyProperty ScaleProperty = DependencyProperty.Register("Scale", typeof(int), typeof(EpgGrid), new UIPropertyMetadata(5));
    /// <summary>
    /// Both font properties re-measure the minimum text width when they change.
    /// </summary>
    public static readonly DependencyProperty TelecastFontSizeProperty = DependencyProperty.Register("TelecastFontSize", typeof(int), typeof(EpgGrid), new UIPropertyMetadata(36,
      delegate(DependencyObject o, DependencyPropertyChangedEventArgs e)
      {
        EpgGrid grid = (EpgGrid)o;
        grid.UpdateMinWidthForTelecastText();
      }));

    public static readonly DependencyProperty TelecastFontFamilyProperty = DependencyProperty.Register("TelecastFontFamily", typeof(FontFamily), typeof(EpgGrid), new UIPropertyMetadata(new FontFamily("Trebushet MS"),
      delegate(DependencyObject o, DependencyPropertyChangedEventArgs e)
      {
        EpgGrid grid = (EpgGrid)o;
        grid.UpdateMinWidthForTelecastText();
      }));

    public static readonly DependencyProperty MinWidthForTelecastTextProperty = DependencyProperty.Register("MinWidthForTelecastText", typeof(double), typeof(EpgGrid), new UIPropertyMetadata());

    public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(IEnumerable), typeof(EpgGrid), new UIPropertyMetadata());
    
    TimeLine _timeLine;
    EPGChannelsListBox _gridRows;
    private TextBlock _textOutOf;
    private TextBlock _textChannels;
    private EPGGridViewModel _vm;

    /// <summary>
    /// Keys the model handles are consumed. Up, Down, PageUp, PageDown, Power and Standby are
    /// marked handled even when the model declines them, so they stop here. Without an
    /// EPGGridViewModel DataContext, no key is handled.
    /// </summary>
    void EpgGrid_OnRCCommand(object sender, RCCommandRoutedEventArgs e)
    {
      EPGGridViewModel vm = this.DataContext as EPGGridViewModel;
      if(vm != null)
      {
        e.Handled = vm.HandleRcComand(( e.Key));
        e.Handled =  e.Handled || e.Key == COSDManager.EKeys.Up 
                               || e.Key == COSDManager.EKeys.Down
                               || e.Key == COSDManager.EKeys.PageUp
                               || e.Key == COSDManager.EKeys.PageDown
                               || e.Key == COSDManager.EKeys.Power 
                               || e.Key == COSDManager.EKeys.Standby;
      }
    }


    public double ChNamesWidth
    {
      get { return (double)GetValue(ChNamesWidthProperty); }
      set { SetValue(ChNamesWidthProperty, value); }
    }

    

    public double ItemHeight
    {
      get { return (double)GetValue(ItemHeightProperty); }
      set { SetValue(ItemHeightProperty, value); }
    }

    public DateTime MinDate
    {
      get { return (DateTime)GetValue(MinDateProperty); }
      set { SetValue(MinDateProperty, value); }
    }

    public DateTime MaxDate
    {
      get { return (DateTime)GetValue(MaxDateProperty); }
      set { SetValue(MaxDateProperty, value); }
    }

    public DateTime CurrentDate
    {
      get { return (DateTime)GetValue(CurrentDateProperty); }
      set { SetValue(CurrentDateProperty, value); }
    }

    public double TimeLineHeight
    {
      get { return (double)GetValue(TimeLineHeightProperty); }
      set { SetValue(TimeLineHeightProperty, value); }
    }

    public DateTime StartViewDate
    {
      get { return (DateTime)GetValue(StartViewDateProperty); }
      set { SetValue(StartViewDateProperty, value); }
    }

    public int Scale
    {
      get { return (int)GetValue(ScaleProperty); }
      set { SetValue(ScaleProperty, value); }
    }

    public int TelecastFontSize
    {
      get { return (int)GetValue(TelecastFontSizeProperty); }
      set { SetValue(TelecastFontSizeProperty, value); }
    }

    public FontFamily TelecastFontFamily
    {
      get { return (FontFamily)GetValue(TelecastFontFamilyProperty); }
      set { SetValue(TelecastFontFamilyProperty, value); }
    }

    /// <summary>
    /// Takes the width of the two-character sample "AA", drawn in the telecast typeface at the
    /// telecast size, as the minimum width; the result grows with the font size.
    /// </summary>
    void UpdateMinWidthForTelecastText()
    {
      FormattedText ft = new FormattedText("AA", System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(TelecastFontFamily, System.Windows.FontStyles.Normal,
        FontWeights.Normal, FontStretches.Normal), TelecastFontSize, Brushes.Black);

      double d = ft.Width;

      MinWidthForTelecastText = d;
    }
    
    /// <summary>
    /// Get min width
    /// </summary>
    public double MinWidthForTelecastText
    {
      get { return (double)GetValue(MinWidthForTelecastTextProperty); }
      // Private setter: only the measurement writes this value, while bindings can still read it.
      private set { SetValue(MinWidthForTelecastTextProperty, value); }
    }

    /// <summary>
    /// Gets the Items
    /// </summary>
    public IEnumerable Items
    {
      get { return (IEnumerable)GetValue(ItemsProperty); }
      set { SetValue(ItemsProperty, value); }
    }

    /// <summary>
    /// Missing parts are tolerated: each lookup is checked for null except _gridRows, which MyFocus
    /// uses directly.
    /// </summary>
    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();
      _timeLine = Template.FindName("PART_TimeLine", this) as TimeLine;
      if (_timeLine != null)
      {
        _timeLine.Height = TimeLineHeight;
        // Repeats the ChNamesWidth callback's margin, because that callback had no time line to
        // reach before the template existed.
        _timeLine.Margin = new Thickness(ChNamesWidth + 1, 0, 15, 0);
      }
      _gridRows = Template.FindName("PART_GridRows", this) as EPGChannelsListBox;
      _textOutOf = Template.FindName("PART_TextOutOf", this) as TextBlock;
      if(_textOutOf != null)
      {
        // This caption is padded with a space on both sides, while the channels caption gets only
        // a leading space.
        _textOutOf.Text = " " + Loc.GetWpfString("Channels_Statistic.OutOF") + " ";
      }
      _textChannels = Template.FindName("PART_TextChannels", this) as TextBlock;
      if (_textChannels != null)
      {
        _textChannels.Text = " " + Loc.GetWpfString("Channels_Statistic.Channels");
      }
    }

    
    
  }
}
