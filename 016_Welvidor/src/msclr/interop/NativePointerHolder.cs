/*
 * Owns one native pointer and frees it through Module1.anb, whether it is disposed explicitly or
 * finalized.
 */
using System;

namespace msclr.interop
{
    internal class NativePointerHolder : context_node_base, IDisposable
    {
        private unsafe sbyte* _ptr;

        private void dispose()
        {
            release();
        }

        private unsafe void release()
        {
            Module1.anb((void*)_ptr);
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                dispose();
            }
            else
            {
                release();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization after an explicit dispose keeps the finalizer from
            // releasing the same pointer again.
            GC.SuppressFinalize(this);
        }

        ~NativePointerHolder()
        {
            Dispose(false);
        }
    }
}
