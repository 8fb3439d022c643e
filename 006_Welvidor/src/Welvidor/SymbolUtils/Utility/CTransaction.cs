/*
 * Wraps one Revit Transaction for a single start and commit, or start and rollback, and releases
 * it through IDisposable. After a completed commit or a successful rollBack, the transaction is
 * disposed and the field cleared. From then on, start, commit and rollBack all return false, so
 * each change needs a new CTransaction.
 */
using System;
using Autodesk.Revit.DB;
using revitElement = Autodesk.Revit.DB.Element;
using revitException = Autodesk.Revit.Exceptions;
using revitUI = Autodesk.Revit.UI;

namespace Welvidor.SymbolUtils.Utility
{
    public class CTransaction : System.IDisposable
    {

        private Transaction m_trans;
        public CTransaction(Document doc, string transName)
        {
            m_trans = null;
            m_trans = new Transaction(doc, transName);
        }

        /// <summary>
        /// Disposes the transaction only if commit or rollBack has not already released it; the
        /// field itself is not cleared here.
        /// </summary>
        private void releaseTransaction()
        {
            if (m_trans != null) if (m_trans != null) m_trans.Dispose();
            
        }



        public bool start()
        {
            // Returns true only when Revit reports the transaction as Started. A transaction
            // already cleared by commit or rollBack makes this return false.
            if (m_trans != null)
            {
                if (m_trans.Start() == TransactionStatus.Started)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }


        public bool commit()
        {
            if (m_trans != null)
            {
                // Commit runs only on a Started transaction. The wrapper releases it only when
                // HasEnded reports true; otherwise it stays held until Dispose.
                if (m_trans.GetStatus() == TransactionStatus.Started)
                {
                    m_trans.Commit();
                    if (m_trans.HasEnded())
                    {
                        if (m_trans != null) m_trans.Dispose();
                        m_trans = null;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        public bool rollBack()
        {
            if (m_trans != null)
            {
                if (m_trans.GetStatus() == TransactionStatus.Started)
                {
                    if (m_trans.RollBack() == TransactionStatus.RolledBack)
                    {
                        if (m_trans != null) m_trans.Dispose();
                        m_trans = null;
                        return false;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }




        /// <summary>
        /// A_0 is true when called from Dispose(). No finalizer is declared, so the false case does
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool A_0)
        {
            if (A_0) this.releaseTransaction();
        }

        
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);


        }

    }

}
