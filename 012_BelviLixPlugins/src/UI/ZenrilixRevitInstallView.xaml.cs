/*
 * Code-behind for the Revit install window, which sets the given view model as data context before
 * InitializeComponent builds the view.
 */
using System.Windows.Controls;
using BelviLix.Plugins.ViewModels;

namespace BelviLix.Plugins.UI
{
    /// <summary>
    /// Interaction logic for RevitInstallView.xaml
    /// </summary>
    public partial class RevitInstallView
    {
        public RevitInstallView(RevitInstallViewModel revitInstallViewModel)
        {
            DataContext = revitInstallViewModel;
            InitializeComponent();
        }
    }
}
