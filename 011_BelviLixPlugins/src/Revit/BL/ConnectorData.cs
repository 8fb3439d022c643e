/*
 * Pairs a Revit connector with the system type assigned to it and, for piping, the pipe system
 * type. All values are fixed at construction and exposed read-only.
 */
using MagiDefines;
using BelviLix.Plugins.Revit.Utils;

using Autodesk.Revit;
using Autodesk.Revit.DB;

namespace BelviLix.Plugins.Revit.BL
{
    public class ConnectorData
    {
        private EWA_SystemType systemTypeID;
        private PipeSystemType pipeSystemType;
        private Connector connector;

        /// <summary>
        /// Duct form of the constructor: the pipe system type is set to PSTDuct.
        /// </summary>
        public ConnectorData(EWA_SystemType systemTypeID, Connector connector)
        {
            this.systemTypeID = systemTypeID;
            this.pipeSystemType = PipeSystemType.PSTDuct;
            this.connector = connector;
        }

        public ConnectorData(EWA_SystemType systemTypeID, PipeSystemType pipeSystemType, Connector connector)
        {
            this.systemTypeID = systemTypeID;
            this.pipeSystemType = pipeSystemType;
            this.connector = connector;
        }

        public EWA_SystemType SystemTypeID
        {
            get { return this.systemTypeID; }
        }

        public PipeSystemType PipeSystemType
        {
            get { return this.pipeSystemType; }
        }

        public Connector Connector
        {
            get { return this.connector; }
        }

    }
}
