/*
 * A window where the user chooses to create or open a project. The view model passed in becomes
 * the data context. Each button writes its choice to ProjectStatus and closes with a true result.
 * Closing any other way leaves the status unchanged, which is Cancel for a freshly constructed
 * view model.
 */
using System.Windows;
using System.Windows.Controls;
using BelviLix.Plugins.ViewModels;

namespace BelviLix.Plugins.UI.Views
{
  /// <summary>
  /// Interaction logic for ProjectSelectionView.xaml
  /// </summary>
  public partial class ProjectSelectionView : Window
  {
    public ProjectSelectionView(ProjectSelectionViewModel viewmodel)
    {
      InitializeComponent();

      this.DataContext = viewmodel;
    }

    private void CreateProject_Click(object sender, RoutedEventArgs e)
    {
      ProjectSelectionViewModel viewmodel = this.DataContext as ProjectSelectionViewModel;

      viewmodel.ProjectStatus = ProjectSelection.Create;

      this.DialogResult = true;
      this.Close();
    }

    private void OpenProject_Click(object sender, RoutedEventArgs e)
    {
      ProjectSelectionViewModel viewmodel = this.DataContext as ProjectSelectionViewModel;

      viewmodel.ProjectStatus = ProjectSelection.Open;

      this.DialogResult = true;
      this.Close();
    }
  }
}
