using Autodesk.Revit.UI;
using Welvidor.RevitAPI.Communication.Interfaces;

namespace Welvidor.RevitAPI.Communication
{
    /// <summary>
    /// The argument object built by ActionTask; UiDocument is the active document at run time.
    /// </summary>
    public class TaskArgs : ITaskArgs
    {
        /// <summary>
        /// Active Document (UIDocument)
        /// </summary>
        public virtual UIDocument UiDocument { get; set; }

        /// <summary>
        /// Argument Object for task parameters that needs during task execution
        /// </summary>
        public virtual object Argument { get; set; }
    }
}
