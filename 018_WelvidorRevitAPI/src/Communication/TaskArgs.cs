using Welvidor.RevitAPI.Communication.Interfaces;
using Autodesk.Revit.UI;

namespace Welvidor.RevitAPI.Communication
{
  /// <summary>
  /// Generics class providing task arguments to external task execution methods
  /// </summary>
  public class TaskArgs :ITaskArgs
  {
    public virtual UIDocument UiDocument { get; set; }

    /// <summary>
    /// Any arbitrary data
    /// </summary>
    public virtual object Argument { get; set; }
  }
}
