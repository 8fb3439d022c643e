using BrivoLin.Utils;
using BrivoLin.ViewModels;

namespace BelviLix.Plugins.ViewModels
{
  public class ProjectSelectionViewModel : VMBase
  {

    public ProjectSelectionViewModel()
    {
      // Defaults to Cancel, so closing the window without either button reports Cancel.
      ProjectStatus = ProjectSelection.Cancel;
    }

    #region Properties

    public ProjectSelection ProjectStatus { get; set; }
    /// <summary>
    /// Application name
    /// </summary>
    public string Title { get; set; }
    /// <summary>
    /// Information to display in the dialog.
    /// </summary>
    public string Information { get; set; }

    #endregion
  }
}
