using Autodesk.Revit.UI;

namespace Welvidor.RevitAPI.Communication.Interfaces
{
  /// <summary>
  /// Interface for implementing external tasks for Revit
  /// </summary>
  public interface IExternalTask
  {
    /// <summary>
    /// External task execution method
    /// </summary>
    /// <param name="app">Revit Appliation handle - UIApplication</param>
    void Execute(UIApplication app);
  }
}
