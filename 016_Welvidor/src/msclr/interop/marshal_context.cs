/*
 * Collects objects during a marshalling operation and disposes those that implement IDisposable
 * when the context is disposed.
 */
using System;
using System.Collections.Generic;

namespace msclr.interop
{
    // internal class, do not use outside the library
    internal class context_node_base
    {
        public static bool _Needs_Context = true;
    }

    internal class marshal_context : IDisposable
    {
        // List for keeping objects that are needed for clean up.
        internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

        public marshal_context()
        {
        }

        private void cleanUp()
        {
            // Entries that do not implement IDisposable are skipped, and with no finalizer nothing
            // is cleaned up unless Dispose is called.
            foreach (object o in _clean_up_list)
            {
                IDisposable itf = o as IDisposable;
                if (itf != null)
                {
                    itf.Dispose();
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the explicit path cleans up, since the listed objects may already have been
            // finalized when disposing is false.
            if (disposing)
            {
                cleanUp();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public class CleanUpEntry
        {
        }
    }
}
