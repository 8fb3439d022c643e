using BrivoLin.Utils;
using System;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace BelviLix.Plugins.UI.Views
{
    /// <summary>
    /// This is a host base class inherited from UserControls, which host contains Ahu Data view user scontrol.
    /// </summary>
    public partial class AhuDataView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AhuDataView"/> class.
        /// </summary>
        public AhuDataView()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Opens the link with the system default handler. If that fails, a message is shown and
        /// the event is left unhandled.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri));
                e.Handled = true;
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show("Cannot open the link.");
            }
        }
    }
}
