/*
 * Pairs a Revit connector with what it was classified as: either a raw system-type ID string, or
 * an EWA system type together with a pipe kind.
 */
using MagiDefines;

using Autodesk.Revit.DB;

using BelviLix.Plugins.Models.AHU;

namespace BelviLix.Plugins.Revit.BL
{
    public class ConnectorData
    {
        /// <summary>
        /// Used when only the ID string is known; the type fields get undefined and other-pipe
        /// defaults.
        /// </summary>
        public ConnectorData(string systemTypeID, Connector connector)
        {
            SystemType = EWA_SystemType.EWA_Undefined;
            SystemTypeID = systemTypeID;
            PipeSystemType = Utils.PipeSystemType.kOtherPipe;
            CConnector = connector;
        }

        /// <summary>
        /// Used when the type is known; in this form SystemTypeID is an empty string, not null.
        /// </summary>
        public ConnectorData(EWA_SystemType systemType, Utils.PipeSystemType pipeSystemType, Connector connector)
        {
            SystemTypeID = string.Empty;
            SystemType = systemType;
            PipeSystemType = pipeSystemType;
            CConnector = connector;
        }
        public EWA_SystemType SystemType { get; private set; }
        public string SystemTypeID { get; private set; }
        public Utils.PipeSystemType PipeSystemType { get; private set; }
        public Connector CConnector { get; private set; }
    }
}
