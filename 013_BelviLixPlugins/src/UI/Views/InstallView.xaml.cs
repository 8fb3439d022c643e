/*
 * Hosts the install step of the dialog. When the install button is clicked, a bound
 * InstallViewModel first checks that every selected part has its systems chosen. Only if that
 * check passes, or no such view model is bound, does the window holding the focused control close
 * with a true dialog result.
 */
using BelviLix.Plugins.ViewModels;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BelviLix.Plugins.UI.Views
{
    /// <summary>
    /// This is a host base class inherited from UserControls, which hosts the installation view.
    /// </summary>
    public partial class InstallView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InstallView"/> class.
        /// </summary>
        public InstallView()
        {
            InitializeComponent();
        }

        public object PreviewContent
        {
            get { return GetValue(PreviewContentProperty); }
            set { SetValue(PreviewContentProperty, value); }
        }

        /// <summary>
        /// Registered with a null default. PreviewContent wraps it, so XAML bindings and code read
        /// and write the same stored value.
        /// </summary>
        public static readonly DependencyProperty PreviewContentProperty = DependencyProperty.Register("PreviewContent", typeof(object), typeof(InstallView), new PropertyMetadata(null));
        private void InstallB_Click(object sender, RoutedEventArgs e)
        {
            InstallViewModel viewModel = this.DataContext as InstallViewModel;
            if (viewModel != null)
            {
                bool check = viewModel.ValidateConnectionSystems();
                if (!check)
                {
                    MessageBox.Show("Please make sure that all system selections have been made for selected parts.", viewModel.CustomerData.GetApplicationNameVersion());
                    return;
                }
            }

            Window window = null;

            // The host window is found through the keyboard-focused element. If focus is not on a
            // Control, no window is found and nothing closes.
            Control control = Keyboard.FocusedElement as Control;
            if (control != null)
            {
                window = Window.GetWindow(control);
            }
            if (window != null)
            {
                window.DialogResult = true;
                window.Close();
            }
        }
    }
}
