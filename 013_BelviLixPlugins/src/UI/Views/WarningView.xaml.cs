using System.Windows;
using System.Windows.Controls;

namespace BelviLix.Plugins.UI.Views
{
    /// <summary>
    /// This is a window which hosts the warning view.
    /// </summary>
    public partial class WarningView : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WarningView"/> class.
        /// </summary>
        public WarningView()
        {
            InitializeComponent();
        }
        
        // Closes the dialog
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Only the Update button gives a true result; Cancel closes the window with a false
            // result.
            this.DialogResult = true;
            this.Close();
        }
    }
}
