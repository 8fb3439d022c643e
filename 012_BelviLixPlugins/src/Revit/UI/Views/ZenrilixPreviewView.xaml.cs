/*
 * Puts the preview view model's graphics control inside this view's host and tells the view model
 * when that host has loaded, so the preview is drawn once the view is shown.
 */
using BelviLix.Plugins.ViewModels;
using System.Windows;
using System.Windows.Controls;
using BrivoLin.Configuration;
using BrivoLin.Events;
using BrivoLin.ViewModels;
using System.Windows.Forms;
using Qdraw;

namespace BelviLix.Plugins.Revit.UI.Views
{
    /// <summary>
    /// Interaction logic for PreviewView.xaml
    /// </summary>
    public partial class PreviewView : System.Windows.Controls.UserControl
    {
        public PreviewView()
        {
            InitializeComponent();
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            PreviewViewModel runtimeViewModel = DataContext as PreviewViewModel;

            if (runtimeViewModel != null)
            {
                // The view model's UserControl appears on screen only after it becomes the host's
                // child, which is redone whenever a PreviewViewModel becomes the data context.
                GSPreviewHost.Child = runtimeViewModel.GraphicsPreviewControl;
            }
        }

        private void GSPreviewHost_Loaded(object sender, RoutedEventArgs e)
        {
            PreviewViewModel previewViewModel = DataContext as PreviewViewModel;

            if (previewViewModel != null)
            {
                // The flag is set before drawing so later Ahu changes redraw at once, and this
                // call draws any Ahu that was set before loading.
                previewViewModel.PreviewViewLoaded = true;
                previewViewModel.UpdatePreview();
            }
        }
    }
}
