using System;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// A connector created in a product family with the QMD connection point it comes from:
    /// qmdTypeID is that point's id and linkedQmdConnectorId the id of the point it is linked to
    /// (0 or less for none).
    /// </summary>
    public class CRevFamilyConnector : IDisposable
    {
        private ConnectorElement m_connectorElement;
        private int m_qmdTypeID;
        private int m_linkedQmdConnectorId;

        public CRevFamilyConnector(ConnectorElement connectorElement, int qmdTypeID, int linkedQmdConnectorId)
        {
            m_connectorElement = connectorElement;
            m_qmdTypeID = qmdTypeID;
            m_linkedQmdConnectorId = linkedQmdConnectorId;
        }

        public ConnectorElement connectorElement
        {
            get { return m_connectorElement; }
        }

        public int qmdTypeID
        {
            get { return m_qmdTypeID; }
        }

        public int linkedQmdConnectorId
        {
            get { return m_linkedQmdConnectorId; }
        }

        public void Dispose()
        {
            m_connectorElement = null;
        }
    }
}
