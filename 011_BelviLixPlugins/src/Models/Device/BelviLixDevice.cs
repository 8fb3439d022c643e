/*
 * A concrete Revit device that labels itself by customer, carries a Vendor value and installs by
 * serializing itself and passing the XML to InstallToPureRevit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Device
{
    [KnownType("GetKnownTypes")]
    [DataContract]
    public class BelviLixDevice : BaseBelviLixDevice
    {
        [DataMember]
        public string Vendor { get; set; }

        public BelviLixDevice()
        {
            InitializeProperties();
        }

        /// <summary>
        /// Hides the base list with one that also names this class.
        /// </summary>
        public new static List<Type> GetKnownTypes()
        {
            List<Type> knownTypes = BaseBelviLixDevice.GetKnownTypes();
            knownTypes.Add(typeof(BelviLixDevice));
            return knownTypes;
        }

        public void InitializeProperties()
        {
            // Without customer data, the part type falls back to the default label.
            if (CustomerData != null)
            {
                MagiPartType = $"{CustomerData.Customer} device";
            }
            else
            {
                MagiPartType = "BelviLix Device";
            }
        }

        /// <summary>
        /// Runs in place of the constructor during deserialization so MagiPartType is set.
        /// </summary>
        [System.Runtime.Serialization.OnDeserializing()]
        void OnDeserializingMethod(StreamingContext context)
        {
            InitializeProperties();
        }

        public override bool Install()
        {
            return InstallToDrw(true);
        }

        public bool IsCalculated()
        {
            bool calculated = true;
            return calculated;
        }

        /// <summary>
        /// Serializes the current state with all known types and installs from that XML.
        /// </summary>
        protected override bool InstallToDrw(bool move)
        {
            string xmlData = XmlSerializeUtils.SerializeObject<BelviLixDevice>(this, GetKnownTypes().ToArray());
            return InstallToPureRevit(xmlData);
        }
    }
}
