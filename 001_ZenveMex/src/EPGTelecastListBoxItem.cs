/*
 * A WPF list box item that carries one telecast's details as dependency properties, so its style
 * and template can bind to them. Each public property wraps GetValue and SetValue on a static
 * DependencyProperty registered for this type with plain UIPropertyMetadata. Because no default is
 * given, unset values read as the type's default: null for the strings, false for the flags,
 * DateTime.MinValue for the times and TimeSpan.Zero for the duration.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZenveMex
{
    public class EPGTelecastListBoxItem : ListBoxItem
    {
        public EPGTelecastListBoxItem()
            : base()
        {
            // Points WPF's theme style lookup at a style keyed by this type instead of the
            // inherited ListBoxItem style, so the item's look comes from that style.
            this.DefaultStyleKey = typeof(EPGTelecastListBoxItem);
        }

        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        /// <summary>
        /// StartTime, Duration and EndTime are stored separately. Nothing here derives one from the
        /// others, so whoever sets them has to keep them consistent.
        /// </summary>
        public DateTime StartTime
        {
            get { return (DateTime)GetValue(StartTimeProperty); }
            set { SetValue(StartTimeProperty, value); }
        }

        public TimeSpan Duration
        {
            get { return (TimeSpan)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }

        public DateTime EndTime
        {
            get { return (DateTime)GetValue(EndTimeProperty); }
            set { SetValue(EndTimeProperty, value); }
        }

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        public bool IsRecord
        {
            get { return (bool)GetValue(IsRecordProperty); }
            set { SetValue(IsRecordProperty, value); }
        }

        public bool IsCrypted
        {
            get { return (bool)GetValue(IsCryptedProperty); }
            set { SetValue(IsCryptedProperty, value); }
        }
        /// <summary>
        /// Held as a string, unlike the boolean flags around it, so a template can show its text
        /// directly.
        /// </summary>
        public string ParentalControl
        {
            get { return (string)GetValue(ParentalControlProperty); }
            set { SetValue(ParentalControlProperty, value); }
        }

        /// <summary>
        /// A plain bound flag. This class does not show or hide any menu from it; whatever binds to
        /// it decides what it controls.
        /// </summary>
        public bool IsContextMenuVisible
        {
            get { return (bool)GetValue(IsContextMenuVisibleProperty); }
            set { SetValue(IsContextMenuVisibleProperty, value); }
        }


        /// <summary>
        /// Each registered name must match its CLR wrapper. XAML bindings and styles go through the
        /// DependencyProperty directly and skip the wrappers, so logic added to a getter or setter
        /// would not run for them.
        /// </summary>
        public static readonly DependencyProperty DescriptionProperty =
                DependencyProperty.Register("Description",
                    typeof(string),
                    typeof(EPGTelecastListBoxItem),
                    new UIPropertyMetadata());

        public static readonly DependencyProperty StartTimeProperty =
                DependencyProperty.Register("StartTime",
                    typeof(DateTime),
                    typeof(EPGTelecastListBoxItem),
                    new UIPropertyMetadata());

        public static readonly DependencyProperty DurationProperty =
                DependencyProperty.Register("Duration",
                    typeof(TimeSpan),
                    typeof(EPGTelecastListBoxItem),
                    new UIPropertyMetadata());

        public static readonly DependencyProperty EndTimeProperty =
                DependencyProperty.Register("EndTime",
                    typeof(DateTime),
                    typeof(EPGTelecastListBoxItem),
                    new UIPropertyMetadata());

        public static readonly DependencyProperty CaptionProperty =
        DependencyProperty.Register("Caption",
                    typeof(string),
                    typeof(EPGTelecastListBoxItem),
                    new UIPropertyMetadata());

        public static readonly DependencyProperty IsActiveProperty =
                DependencyProperty.Register("IsActive",
                    typeof(bool),
                    typeof(EPGTelecastListBoxItem),
                    new UIPropertyMetadata());

        public static readonly DependencyProperty IsRecordProperty =
            DependencyProperty.Register("IsRecord",
                    typeof(bool),
                    typeof(EPGTelecastListBoxItem),
                    new UIPropertyMetadata());

        public static readonly DependencyProperty IsCryptedProperty =
            DependencyProperty.Register("IsCrypted",
                    typeof(bool),
                    typeof(EPGTelecastListBoxItem),
                    new UIPropertyMetadata());

        public static readonly DependencyProperty ParentalControlProperty =
            DependencyProperty.Register("ParentalControl",
                    typeof(string),
                    typeof(EPGTelecastListBoxItem),
                    new UIPropertyMetadata());

        /// <summary>
        /// All of these fields are static readonly and are set when the type is initialised, which
        /// happens before any instance or wrapper can use them.
        /// </summary>
        public static readonly DependencyProperty IsContextMenuVisibleProperty =
            DependencyProperty.Register("IsContextMenuVisible",
                    typeof(bool),
                    typeof(EPGTelecastListBoxItem),
                    new UIPropertyMetadata());
    }
}
