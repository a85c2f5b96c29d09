/*
 * Hosts video items with two view modes and a custom panel that lays them out in a grid. The two
 * mode menu items act as an exclusive pair that writes the mode to the view model. Remote keys on
 * the list become view-model navigation calls whose result marks the key handled.
 * MultiVideoControlPanel picks columns and rows during measure, then cuts the arranged area into
 * cells.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using static ProgDvbNet.COSDManager;
using ZenveMex.Misc;

namespace ZenveMex.UserControls
{
    /// <summary>
    /// Interaction logic for MultiVideoControl.xaml
    /// </summary>
    public partial class MultiVideoControl : UserControl
    {
		public MultiVideoControl()
        {
            InitializeComponent();
        }

		private void MenuItem_Checked(object sender, RoutedEventArgs e)
		{
			// Checking one mode item unchecks the other, so at most one stays checked.
			if (sender == TableMenuItem)
			{
				IconsMenuItem.IsChecked = false;
				if (ViewModel != null)
					ViewModel.Mode = MultiVideoControlMode.TableMode;
			}
			else
			{
				TableMenuItem.IsChecked = false;
				if (ViewModel != null)
					ViewModel.Mode = MultiVideoControlMode.IconsMode;
			}
		}

		private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
		{

		}

		internal MultiVideoControlViewModel ViewModel
		{
			get
			{
				if (DataContext == null)
					return null;
				return DataContext as MultiVideoControlViewModel;
			}
		}

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Lets the view model's style reach back to this control each time a view model is
            // attached.
            if (ViewModel != null)
				ViewModel.Style.MultiVideoControl = this;
        }

        private void ListBox1_OnRCCommand(object sender, RCCommandRoutedEventArgs e)
        {
			switch (e.Key)
			{
				case EKeys.LEFT:
					e.Handled = ViewModel.NavigateToLeftItem();
					break;
				case EKeys.RIGHT:
					e.Handled = ViewModel.NavigateToRightItem();
					break;
				case EKeys.DOWN:
					e.Handled = ViewModel.NavigateToNextItem();
					break;
				case EKeys.UP:
					e.Handled = ViewModel.NavigateToPrevItem();
					break;
				case EKeys.ENTER:
					// After selecting, moves both logical and keyboard focus to the selected item.
					e.Handled = ViewModel.SelectCurrentItem();
					if (ViewModel.SelectedItem != null)
					{
						ViewModel.SelectedItem.Focus();
						Keyboard.Focus(ViewModel.SelectedItem);
					}
					break;

			}
		}

		private void listBox1_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
    }

    public class MultiVideoControlPanel : Panel
    {
        protected override Size MeasureOverride(Size availableSize)
        {
            // Measure always recomputes the grid, and each child is measured at the best cell size
            // found.
            CalcRowsAndCols(availableSize, Children.Count, m_itemPanelAspectX, m_itemPanelAspectY, m_zoom);

            for (int i = 0; i < Children.Count; ++i)
                Children[i].Measure(m_SizeMax);

            return availableSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
			// Reuses the grid from the last measure; only if none was computed is it worked out
			// from finalSize.
			Rect[] all = GetRectanglesTable(finalSize, Children.Count, m_itemPanelAspectX, m_itemPanelAspectY, m_zoom);
			for (int i = 0; i < Children.Count; ++i)
				Children[i].Arrange(all[i]);

			return finalSize;
		}

		internal Size GetItemSizeForTable(Size size, int cols, int rows, double aspectX, double aspectY, double zoom)
		{
			// Splits the area evenly into cols by rows and sizes one item for such a cell using
			// the fixed aspect and zoom constants.
			return MultiVideoItemControl.CalculatePanelSize(size.Width / cols, size.Height / rows, aspectX, aspectY, zoom);
		}
		int m_Cols, m_Rows;//number of cols and rows
		bool m_IsCalculated;

		Size m_SizeMax = Size.Empty;
		const double m_itemPanelAspectX = 4;
		const double m_itemPanelAspectY = 20;
		const double m_zoom = 0.75;

		void CalcRowsAndCols(Size size, int count, double aspectX, double aspectY, double zoom)
		{
			// Size.Empty has negative-infinite width, so the first candidate with a real width
			// beats it.
			m_SizeMax = Size.Empty;
			m_Cols = 0;
			m_Rows = 0;
			for (int c = 1; c <= count; ++c)
			{
				int r = (int)Math.Ceiling(((double)count / c));

				Size sz = GetItemSizeForTable(size, c, r, aspectX, aspectY, zoom);

				if (m_SizeMax.Width < sz.Width)
				{
					// Columns from 1 to count are tried with just enough rows to hold all items.
					// Since c only grows, c < m_Cols is not met, and a wider candidate replaces
					// the best only when its row count differs: for 5 items, 4 columns needs 2
					// rows like 3 columns, so with 3x2 best, 4x2 is skipped.
					if (r != m_Rows || c < m_Cols)
					{
						m_SizeMax = sz;
						m_Cols = c;
						m_Rows = r;
					}
				}
			}

			// With no items nothing is chosen and the grid stays uncalculated.
			m_IsCalculated = count > 0;
		}

		Rect[] GetRectanglesTable(Size size, int count, double aspectX, double aspectY, double zoom)
		{
			if (!m_IsCalculated)
				CalcRowsAndCols(size, count, aspectX, aspectY, zoom);
			var rectangles = new List<Rect>(count);
			double height = 0;
			int n2 = m_Rows;
			
			for (int i = 0; i < m_Rows; ++i)//rows of windows
			{
				// Each row takes the remaining height over the remaining rows, and columns split
				// width the same way, so the cells fill size exactly. Rows times columns can
				// exceed the child count: 5 items in 3x2 give six rectangles, and the last goes
				// unused.
				double item_height = (size.Height - height) / (n2-i);
				double width = 0;
				var n1 = m_Cols;

				for (int j = 0; j < m_Cols; ++j)//cols of column of windows
				{
					double item_width = (size.Width - width) / (n1-j);
					rectangles.Add(new Rect(width, height, item_width, item_height));
					width += item_width;
				}
				height += item_height;
			}
			return rectangles.ToArray();
		}
    }
}
