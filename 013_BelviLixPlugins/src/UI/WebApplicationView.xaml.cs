using System;
using System.Windows;
using System.Windows.Input;

using FormWebBrowser = System.Windows.Forms.WebBrowser;
using FormTimer = System.Windows.Forms.Timer;

namespace BelviLix.Plugins.UI
{
    /// <summary>
    /// The dimensioning web application in a browser. The view model is a WebApplicationViewModel
    /// or a DeviceWebApplicationViewModel: Continue runs its Download command, which is enabled
    /// once the result of the dimensioning can be fetched, and closes the dialog with true.
    /// </summary>
    public partial class WebApplicationView : Window
    {
        private FormTimer timer = null;
        private FormWebBrowser webBrowser = null;
        private bool navigatedToOpenPage = false;

        public WebApplicationView(object webApplicationViewModel)
        {
            this.DataContext = webApplicationViewModel;
            InitializeComponent();

            // Re-queries the Download command's CanExecute, which polls for the result.
            timer = new FormTimer();
            timer.Interval = 2000;
            timer.Tick += (source, e) => CommandManager.InvalidateRequerySuggested();
            timer.Enabled = true;

            try
            {
                webBrowser = new FormWebBrowser();
                webBrowser.ScriptErrorsSuppressed = true;
                FormHost.Child = webBrowser;
                webBrowser.Navigated += WebBrowser_Navigated;
                dynamic vm = webApplicationViewModel;
                webBrowser.Navigate(new Uri((string)vm.Address), string.Empty, (byte[])vm.GetPostData(), "Content-Type: application/x-www-form-urlencoded");
            }
            catch (Exception ex)
            {
                throw new ApplicationException(ex.Message);
            }
        }

        public bool ResetPassword { get; set; }

        private void WebBrowser_Navigated(object sender, System.Windows.Forms.WebBrowserNavigatedEventArgs e)
        {
            // Landing first on the login page means the session was not accepted.
            if (!navigatedToOpenPage)
            {
                navigatedToOpenPage = true;
                if (e.Url.AbsolutePath.Contains("Login.aspx"))
                {
                    ResetPassword = true;
                }
            }
        }

        private void Continue_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            dynamic vm = this.DataContext;
            if (webBrowser != null && vm != null && !string.IsNullOrEmpty((string)vm.LogOutAddress))
            {
                webBrowser.Navigate(new Uri((string)vm.LogOutAddress), string.Empty, (byte[])vm.GetPostData(), "Content-Type: application/x-www-form-urlencoded");
            }
            if (timer != null)
            {
                timer.Enabled = false;
                timer = null;
            }
            webBrowser = null;
        }
    }
}
