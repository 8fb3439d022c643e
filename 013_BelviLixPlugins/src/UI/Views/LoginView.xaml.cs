/*
 * Login dialog that puts focus on the user-name box when it opens and always closes with a true
 * result when its button is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using BelviLix.Plugins.ViewModels;

namespace BelviLix.Plugins.UI.Views
{
    /// <summary>
    /// Interaction logic for LoginView.xaml
    /// </summary>
    public partial class LoginView : Window
    {
        public LoginView(LoginViewModel viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
            System.Windows.Input.FocusManager.SetFocusedElement(this, TxtBxUserName);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            LoginViewModel vm = this.DataContext as LoginViewModel;
            if (vm != null)
            {
                // The password is copied into the view model here because PasswordBox.Password
                // cannot be data-bound.
                vm.Password = PasswrdBx.Password;
            }
            this.DialogResult = true;
            this.Close();
        }
    }
}
