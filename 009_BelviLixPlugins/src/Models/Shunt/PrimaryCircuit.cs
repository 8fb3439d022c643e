/*
 * Primary side of a shunt circuit. It adds a driving pressure, a pressure requirement and a flow
 * function code, and can derive its flow from a secondary circuit.
 */
using System;
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Shunt
{
    public class PrimaryCircuit : PipeCircuitData
    {
        public class FlowFunct
        {
            public static int Constant = 1;
            public static int Variable = 2;
        }

        [XmlElement("dp_pa")]
        public double DrivingPressure_pa { get; set; }

        [XmlElement("pressure_req_pa")]
        public double PressureReq_pa { get; set; }

        [XmlElement("function")]
        public Int16 FlowFunction { get; set; }

        public void CalculateFlow(SecondaryCircuit secCircuit)
        {
            // Heat balance, primary flow × primary ΔT = secondary flow × secondary ΔT. For
            // example, 1.0 l/s at ΔT 10 on the secondary side with ΔT 20 on the primary side gives
            // 0.5 l/s. A primary ΔT of 0 produces an infinite or NaN flow.
            this.Flow_ls = secCircuit.Flow_ls * secCircuit.deltaT() / this.deltaT();
        }
    }
}
