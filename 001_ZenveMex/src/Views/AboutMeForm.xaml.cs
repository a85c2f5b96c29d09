/*
 * Shows the About window. On load it binds an AboutMeViewModel, localizes the close button and
 * queues a version-check task through TaskManager. When that task reports a non-empty version, its
 * callback reveals the hidden update text. The window closes from the close button, Alt+F4 or the
 * remote's back and cancel keys, and unloading aborts the check if it is still pending. Mail and
 * web links open through the shell.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Navigation;
using ZenveMex.ViewModels;
using ProgDvbNet;
using ZenveMex.Misc;
using ExchangeHub;
using ExchangeHub.AppUpdate;
using System.Diagnostics;

namespace ZenveMex.Views
{
    /// <summary>
    /// Interaction logic for AboutMeForm.xaml
    /// </summary>
    public partial class AboutMeForm 
    {
        private AboutMeViewModel _model;
        /// <summary>
        /// Kept so Window_Unloaded can abort the check if the window goes away first. It stays null
        /// until Window_Loaded runs.
        /// </summary>
        private HistoryDownloaderTask m_CheckVersionTask;
        
        public AboutMeForm()
        {
            InitializeComponent();
        }

        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            _model = new AboutMeViewModel();
            DataContext = _model;

            CloseButton.Focus();
            CloseButton.Content = Loc.GetWpfString("AboutMe.Close");

            // Hidden rather than Collapsed, so the layout keeps its space. Only NewVersionFounded
            // makes it visible.
            txtUpdateText.Visibility = System.Windows.Visibility.Hidden;

            List<Task> tasks = new List<Task>();
            m_CheckVersionTask = new HistoryDownloaderTask(Task.EForceMode.Normal, new HistoryBaseDownloaderTask.NewVersionEventHandler(NewVersionFounded));
            tasks.Add(m_CheckVersionTask);
            TaskManager._m.AddTasks(tasks);
        }

        /// <summary>
        /// Navigate to uri
        /// </summary>
        /// <param name="uri"></param>
        static void Navigate(String uri)
        {
            try
            {
                // UseShellExecute hands the uri to the system's default handler, such as a mail
                // client for mailto or a browser for http. Any exception is swallowed, so a
                // missing handler does nothing instead of crashing the dialog.
                using (Process navigate = new Process())
                {
                    navigate.StartInfo.FileName = uri;
                    navigate.StartInfo.UseShellExecute = true;
                    navigate.Start();
                }
            }

            catch (Exception)
            {
            }

        }

        void MailTo_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Navigate(e.Uri.AbsoluteUri);
        }

        void WWWTo_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Navigate(e.Uri.AbsoluteUri);
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        protected void About_RCCommand(object sender, RCCommandRoutedEventArgs e)
        {
            switch (e.Key)
                {
                    case COSDManager.EKeys.kNAV_BACK:
                    case COSDManager.EKeys.kCANCEL:
                        Close();
                        break;
                }

                // Every remote key is marked handled, including keys that do not close the window.
                e.Handled = true;
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Alt+F4 arrives as Key.System with SystemKey F4. It is consumed and closes the window
            // before any remote-control mapping runs.
            if (e.Key == Key.System && e.SystemKey == Key.F4)
            {
                e.Handled = true;
                Close();
                return;
            }

            // Utilizzo del telecomando
            e.Handled = RemoteControl.RCCommandCallback(e);
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            if (m_CheckVersionTask != null)
                m_CheckVersionTask.Abort();
        }

        internal void NewVersionFounded(VersionParams vp)
        {
            // For example, a Version of "2.1" is formatted into the localized "AboutMe.Last
            // version" template. An empty or null version leaves the text hidden.
            if (!String.IsNullOrEmpty(vp.Version))
            {
                txtUpdateText.Text = string.Format(Loc.GetWpfString("AboutMe.Last version"), vp.Version);
                txtUpdateText.Visibility = Visibility.Visible;
            }
        }
    }
}
