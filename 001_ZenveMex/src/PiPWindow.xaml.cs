/*
 * A picture-in-picture window that is owned by the application's main window and then made a Win32
 * child of the main window's handle.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace ZenveMex
{
    /// <summary>
    /// Interaction logic for PiPWindow.xaml
    /// </summary>
    public partial class PiPWindow : Window
    {
        [DllImport("User32.dll")]
        private static extern IntPtr SetParent(IntPtr hWnd,IntPtr hParent);

        public PiPWindow()
        {
            InitializeComponent();

            base.Owner = Application.Current.MainWindow;

            WindowInteropHelper child = new WindowInteropHelper(this);
            WindowInteropHelper helper = new WindowInteropHelper(Application.Current.MainWindow);
            // EnsureHandle creates the native window before it is shown, so SetParent has a handle
            // to move under the main window's handle.
            SetParent(child.EnsureHandle(), helper.Handle);
            

        }

        private void PIPWindow_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }


    }
}
