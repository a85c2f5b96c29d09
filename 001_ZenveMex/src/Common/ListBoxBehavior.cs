/*
 * Attached property that keeps a ListBox's selection visible when set to true on it. It subscribes
 * to Loaded and SelectionChanged and scrolls the selected item into view on each; setting it to
 * false removes both handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZenveMex.Common {
  public static class ListBoxBehavior {
    public static readonly DependencyProperty IsScrollSelectionIntoViewProperty =
      DependencyProperty.RegisterAttached("IsScrollSelectionIntoView",
       typeof(Boolean), typeof(ListBoxBehavior),
       new UIPropertyMetadata(false, OnIsScrollSelectionIntoViewChanged));

    public static bool GetIsScrollSelectionIntoView(ListBox listBox) {
      return (Boolean) listBox.GetValue(IsScrollSelectionIntoViewProperty);
    }

    public static void SetIsScrollSelectionIntoView(ListBox listBoxItem, Boolean value) {
      listBoxItem.SetValue(IsScrollSelectionIntoViewProperty, value);
    }

    /// <summary>
    /// Non-ListBox targets are ignored. The callback fires only on an actual value change, so
    /// setting true repeatedly does not add the handlers twice.
    /// </summary>
    private static void OnIsScrollSelectionIntoViewChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e) {
      var listBox = depObj as ListBox;

      if (listBox == null) {
        return;
      }

      if (!(e.NewValue is Boolean)) {
        return;
      }

      if ((Boolean) e.NewValue) {
        listBox.SelectionChanged += OnListBoxSelectionChanged;
        listBox.Loaded += OnListBoxLoaded;
      }
      else {
        listBox.SelectionChanged -= OnListBoxSelectionChanged;
        listBox.Loaded -= OnListBoxLoaded;
      }
    }

    private static void OnListBoxLoaded(object sender, RoutedEventArgs e) {
      var listBox = (ListBox) sender;
      var item = listBox.SelectedItem;

      if (item == null) {
        return;
      }

      // The container is null when the item has no generated ListBoxItem, such as when it is
      // virtualized off screen. In that case ScrollIntoView brings the item in; otherwise the
      // existing container scrolls itself into view.
      var listBoxItem = listBox.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;

      if (listBoxItem == null) {
        listBox.ScrollIntoView(item);
        return;
      }

      listBoxItem.BringIntoView();
    }

    private static void OnListBoxSelectionChanged(object sender, SelectionChangedEventArgs e) {
      var listBox = (ListBox) sender;

      // Changes that only remove items are ignored; when several items are added, only the first
      // is scrolled to.
      if (e.AddedItems.Count <= 0) {
        return;
      }

      var item = e.AddedItems[0];
      var listBoxItem = listBox.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;

      if (listBoxItem == null) {
        listBox.ScrollIntoView(item);
        return;
      }

      listBoxItem.BringIntoView();
    }
  }
}
