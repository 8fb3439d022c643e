/*
 * Pairs a Revit UI document with one untyped argument for a task.
 */
using Autodesk.Revit.UI;

namespace Welvidor.RevitAPI.Communication.Interfaces
{
    public interface ITaskArgs
    {
        UIDocument UiDocument { get; set; }
        object Argument { get; set; }
    }
}
