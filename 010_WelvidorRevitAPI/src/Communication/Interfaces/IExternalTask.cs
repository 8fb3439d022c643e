/*
 * Contract for a unit of work that runs against the Revit UI application.
 */
using Autodesk.Revit.UI;

namespace Welvidor.RevitAPI.Communication.Interfaces
{
    public interface IExternalTask
    {
        void Execute(UIApplication app);
    }
}
