using System;
using System.Collections;
using System.Security;
using System.Runtime.CompilerServices;
using System.Security.Permissions;

namespace CrtImplementationDetails
{
    /// <summary>
    /// This class is used to clean up the module-level (global) variables instantiated by the module.
    /// </summary>

    internal class ModuleUninitializer : Stack
    {

        /// <summary>
        /// Takes the lock to ensure only a single thread adds to this collection.
        /// </summary>
        /// <param name="handler">handler - A destructor reached from the module</param>

        [System.Security.SecuritySafeCritical() ]
        internal void AddHandler(EventHandler handler)
        {
            // lockTaken tells the finally block whether Monitor.Enter actually got the lock, so
            // Exit is called only when it did.
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                System.Threading.Monitor.Enter(_syncobj, ref lockTaken);
                // Prepares the handler ahead of time so it can run during unload without further
                // compilation.
                RuntimeHelpers.PrepareDelegate(handler);
                // Handlers are kept on a stack, so enumeration runs them in reverse order of
                // registration.
                this.Push(handler);

            }
            finally
            {
                if (lockTaken)
                    System.Threading.Monitor.Exit(_syncobj);
            }

        }

        private static object _syncobj;
        static internal ModuleUninitializer _ModuleUninitializer;

        [System.Security.SecurityCritical()]
        static ModuleUninitializer()
        {
            _syncobj = new object();
            _ModuleUninitializer = new ModuleUninitializer();
        }


        /// <summary>
        /// Invokes the registered handlers inside the lock.
        /// Exceptions of handlers are intentionally unhandled.
        /// </summary>

        [System.Security.SecurityCritical() ]
        [System.Runtime.ConstrainedExecution.PrePrepareMethod()]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            // Holds the lock for the whole run, so no handler can be added while handlers execute.
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                System.Threading.Monitor.Enter(_syncobj, ref lockTaken);

                foreach (EventHandler handler in this)
                {
                    // A handler that throws ends the loop, and the remaining handlers do not run.
                    handler(source, arguments);
                }
            }
            finally
            {
                if (lockTaken)
                    System.Threading.Monitor.Exit(_syncobj);
            }
        }

        /// <summary>
        /// Constructor - Uses the System.AppDomain (the domain in which the module is running) to harness the DomainUnload and ProcessExit event.
        /// </summary>

        [System.Security.SecuritySafeCritical() ]
        private ModuleUninitializer()
        {
            // One handler is attached to both DomainUnload and ProcessExit, so it may be called
            // twice and the registered handlers run each time.
            EventHandler domainUnloadHandler = new EventHandler(SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += domainUnloadHandler;
            AppDomain.CurrentDomain.ProcessExit += domainUnloadHandler;
        }
    }

}
