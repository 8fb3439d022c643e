/*
 * Runs a stored action with the active UIDocument and a typed Value when Execute is called, so
 * typed work can be queued as an IExternalTask.
 */
using Autodesk.Revit.UI;
using Welvidor.RevitAPI.Communication.Interfaces;
using System;

namespace Welvidor.RevitAPI.Communication
{
    /// <summary>
    /// Generic task which should be performed in the Idling event of Revit
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class GenericTask<T> : IExternalTask
    {
        #region Fields
        private Action<UIDocument, T> taskExecutionAction;
        #endregion

        #region Properties
        public T Value { get; set; }
        #endregion

        #region Constructors
        public GenericTask(T param, Action<UIDocument, T> taskExecution)
        {
            Value = param;
            taskExecutionAction = taskExecution;
        }
        #endregion

        #region Interface Methods
        public void Execute(UIApplication app)
        {
            // Value is read here, so changes made after construction take effect; a null action
            // throws at this call.
            taskExecutionAction(app.ActiveUIDocument, Value);
        }
        #endregion
    }
}
