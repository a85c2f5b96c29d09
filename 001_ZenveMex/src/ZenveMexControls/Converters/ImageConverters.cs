/*
 * Holds a StringBuilder helper for joining day names and a one-way multi-value converter that
 * scales list box items by how far they sit from the selected item.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using ProgDvbNet;

namespace ZenveMexControls.Converters
{
    public static class SBHelper
    {
        public static StringBuilder AppendDay(this StringBuilder sb, bool isAppendDay, string day)
        {
            if (!isAppendDay)
                return sb;

            // A comma separator is added only after existing text, so appending "Mon" then "Tue"
            // gives "Mon, Tue".
            if (sb.Length > 0)
                sb.Append(", ");

            sb.Append(day);
            return sb;
        }

    }

    public class ViewboxWidthHeightConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any unset binding input yields 0.0 instead of casting the unset placeholder.
            if (values.Count(v => v == DependencyProperty.UnsetValue) > 0)
                return 0.0;

            var item = (ListBoxItem)values[0];
            var listBox = (ListBox)values[1];
            var maxValue = double.Parse("100");
            int itemIndex = listBox.ItemContainerGenerator.IndexFromContainer(item);

            // With nothing selected, every item gets the smallest size, 0.50, without the 0.85
            // factor applied below.
            if (listBox.SelectedIndex == -1)
            {
                return ApplySelectionBehavior(-1,maxValue);
            }

            // The distance from the selection picks the size, which 0.85 then scales: item 5 with
            // selection 3 gives distance 2 and 0.65 × 0.85 = 0.5525, while an item not found gets
            // 0.50 × 0.85 = 0.425.
            return ((itemIndex > -1 ? ApplySelectionBehavior(Math.Abs(itemIndex - listBox.SelectedIndex), maxValue) : ApplySelectionBehavior(-1, maxValue))*0.85);
        }

        static readonly double[] m_sizes = new double[] { 1.0, 0.75, 0.65, 0.50 };
        private static double ApplySelectionBehavior(int proximity, double maxValue)
        {
            // Distances of three or more, and the negative marker, fall back to the last entry,
            // 0.50.
            if (proximity >= m_sizes.Length || proximity <0 )
                proximity = m_sizes.Length - 1;

            return m_sizes[proximity];
        }


        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
