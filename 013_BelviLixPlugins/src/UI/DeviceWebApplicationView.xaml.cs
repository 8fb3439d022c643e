/*
 * Modal WPF window that hosts a Windows Forms browser, posts the device view model's form data to
 * its address, and requires a user code before it closes with a true result. A two-second timer
 * keeps WPF command states refreshed, and the first completed navigation decides ResetPassword.
 * Closing the window posts to the log-out address and stops the timer.
 */
using System;
using System.Windows;
using System.Windows.Input;
using BelviLix.Plugins.ViewModels;

using FormWebBrowser = System.Windows.Forms.WebBrowser;
using FormTimer = System.Windows.Forms.Timer;

namespace BelviLix.Plugins.UI
{
    public partial class WebApplicationWithUserCodeView : Window
    {
        private FormTimer timer = null;
        private FormWebBrowser webBrowser = null;
        private bool navigatedToOpenPage = false;

        public WebApplicationWithUserCodeView(object webApplicationWithUserCodeViewModel)
        {
            this.DataContext = webApplicationWithUserCodeViewModel;
            InitializeComponent();

            timer = new FormTimer();
            // Every 2000 ms TimerEvent calls CommandManager.InvalidateRequerySuggested, so bound
            // commands re-check whether they can run.
            timer.Interval = 2000;
            timer.Tick += new EventHandler(TimerEvent);
            timer.Enabled = true;

            try
            {
                webBrowser = new FormWebBrowser();
                webBrowser.ScriptErrorsSuppressed = true;
                FormHost.Child = webBrowser;
                webBrowser.Navigated += WebBrowser_Navigated;
                DeviceWebApplicationViewModel wavm = webApplicationWithUserCodeViewModel as DeviceWebApplicationViewModel;
                // The view model must be a DeviceWebApplicationViewModel. Otherwise this call
                // fails, and like any failure in this block it is rethrown as an
                // ApplicationException carrying only the original message.
                webBrowser.Navigate(new Uri(wavm.Address), string.Empty, wavm.GetPostData(), "Content-Type: application/x-www-form-urlencoded");
            }
            catch (Exception ex)
            {
                throw new ApplicationException(ex.Message);
            }
        }

        public bool ResetPassword { get; set; }

        protected void WebBrowser_Navigated(object sender, System.Windows.Forms.WebBrowserNavigatedEventArgs e)
        {
            // Only the first navigation is examined: landing on a path containing Login.aspx sets
            // ResetPassword, and later navigations never change it.
            if (!navigatedToOpenPage)
            {
                navigatedToOpenPage = true;
                string url = e.Url.AbsolutePath;

                if (url.Contains("Login.aspx"))
                {
                    ResetPassword = true;
                }
            }
        }

        protected void Continue_Click(object sender, RoutedEventArgs e)
        {
            DeviceWebApplicationViewModel vm = this.DataContext as DeviceWebApplicationViewModel;
            // Accepting needs a non-empty UserCode; without one the window stays open and shows a
            // prompt.
            if (vm != null && !string.IsNullOrEmpty(vm.UserCode))
            {
                this.DialogResult = true;
                this.Close();
            }
            else
            {
                MessageBox.Show("Please give first user code.");
            }
        }

        protected void CancelB_Click(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog return false.
            this.Close();
        }

        protected void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // LogOut runs before webBrowser is cleared because it navigates through that browser.
            this.LogOut();
            if (timer != null)
            {
                timer.Enabled = false;
                timer = null;
            }

            if (webBrowser != null)
            {
                webBrowser = null;
            }
        }

        private static void TimerEvent(Object source, EventArgs e)
        {
            CommandManager.InvalidateRequerySuggested();
        }

        private void LogOut()
        {
            DeviceWebApplicationViewModel wavm = this.DataContext as DeviceWebApplicationViewModel;
            if (wavm != null && !string.IsNullOrEmpty(wavm.LogOutAddress))
            {
                webBrowser.Navigate(new Uri(wavm.LogOutAddress), string.Empty, wavm.GetPostData(), "Content-Type: application/x-www-form-urlencoded");
            }
        }
    }
}
