using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Welvidor.RevitAPI.Communication.Interfaces;
using System.Collections.Generic;

namespace Welvidor.RevitAPI.Communication
{
    /// <summary>
    /// Класс для обработки взаимодействий с ExternalEvents
    /// </summary>
    public class ExternalTaskManager : IExternalEventHandler
    {
        private UIApplication uiApp;
        private Queue<IExternalTask> taskQueue;
        private ExternalEvent externalEventHandler;
        /// <summary>
        /// Tasks are queued and then run when the application next goes idle, not inside the
        /// external event itself.
        /// </summary>
        private string name;

        /// <summary>
        /// Конструктор, создает ссылку на ExternalEvent
        /// </summary>
        /// <param name="managerName">Название ExternalEvent Handler</param>
        public ExternalTaskManager(string managerName)
        {
            name = managerName;
            // handler is in charge of queue
            externalEventHandler = ExternalEvent.Create(this);
            // The external event is created before the queue exists, so a Raise must not happen
            // until construction finishes.
            taskQueue = new Queue<IExternalTask>();
        }

        /// <summary>
        /// Постановка задания в очередь
        /// </summary>
        /// <param name="task">Задание</param>
        public void ExecuteTask(IExternalTask task)
        {
            // Raise is called for every task; tasks queued before the idle handler runs are
            // drained together.
            taskQueue.Enqueue(task);
            externalEventHandler.Raise();
        }

        /// <summary>
        /// Метод из IExternalEventHandler, вызывается при исполнении ExternalEvent
        /// </summary>
        /// <param name="app">UIApplication - параметр, требуемый для вызова ExternalEvent</param>
        public void Execute(UIApplication app)
        {
            uiApp = app;
            // Execute only subscribes to Idling; the queued work runs in OnIdling.
            RegisterIdlingEvent();
        }

        public string GetName()
        {
            return name;
        }

        private void RegisterIdlingEvent()
        {
            uiApp.Idling += OnIdling;
        }

        private void UnRegisterIdlingEvent()
        {
            uiApp.Idling -= OnIdling;
        }

        private void OnIdling(object sender, IdlingEventArgs e)
        {
            var app = (UIApplication)sender;
            // Unsubscribing first makes the handler run once per registration; a later Raise
            // subscribes it again.
            UnRegisterIdlingEvent();

            // The loop also runs tasks enqueued while it is draining. An exception from a task
            // is contained so the remaining tasks still run.
            while (taskQueue.Count > 0)
            {
                var task = taskQueue.Dequeue();
                try
                {
                    task.Execute(app);
                }
                catch (System.Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine(ex);
                }
            }

        }

    }
}
