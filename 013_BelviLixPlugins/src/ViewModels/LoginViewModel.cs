using BelviLix.Plugins.UI;
using BrivoLin.Utils;
using BrivoLin.ViewModels;
using System.Windows;

namespace BelviLix.Plugins.ViewModels
{
  /// <summary>
  /// Plain auto-properties with no validation; setting them raises no change notification.
  /// </summary>
  public class LoginViewModel : VMBase
  {
    public LoginViewModel()
    {
      // Nothing to do.
    }

    #region Properties

    public string UserName { get; set; }
    public string Password { get; set; }

    /// <summary>
    /// Dialog title.
    /// </summary>
    public string Title { get; set; }
    /// <summary>
    /// Information to display in the dialog.
    /// </summary>
    public string Information { get; set; }

    #endregion
  }
}
