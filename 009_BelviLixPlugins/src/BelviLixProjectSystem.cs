namespace BelviLix.Plugins
{
    /// <summary>
    /// A duct or pipe system of the drawing that a unit's connection can be joined to. Shown by
    /// its title in the selection lists.
    /// </summary>
    public class BelviLixProjectSystem : IBelviLixProjectSystem
    {
        public BelviLixProjectSystem(string id, string title, MagiDefines.EWA_SystemType systemTypeID, string description)
            : this(id, title, systemTypeID, description, Utils.PipeSystemType.NONE)
        {
        }

        public BelviLixProjectSystem(string id, string title, MagiDefines.EWA_SystemType systemTypeID, string description, Utils.PipeSystemType pipeSystemType)
        {
            ID = id;
            Title = title;
            SystemTypeID = systemTypeID;
            Description = description;
            PipeSystemType = pipeSystemType;
        }

        public string ID { get; private set; }

        public string Title { get; private set; }

        public MagiDefines.EWA_SystemType SystemTypeID { get; private set; }

        public string Description { get; private set; }

        public Utils.PipeSystemType PipeSystemType { get; private set; }

        public override string ToString()
        {
            return Title;
        }
    }
}
