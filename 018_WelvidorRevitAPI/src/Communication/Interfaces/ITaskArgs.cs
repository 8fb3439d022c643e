using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Welvidor.RevitAPI.Communication.Interfaces
{
  /// <summary>
  /// Interface for passing arguments for external task executions
  /// </summary>
  public interface ITaskArgs
  {
    /// <summary>
    /// UIDocument
    /// </summary>
    UIDocument UiDocument { get;set; }

    /// <summary>
    /// Any arbitrary data
    /// </summary>
    object Argument { get; set; }
  }
}
