/*
 * Holds a decimal flow threshold and a byte measurement counter. ToString prints them with Polish
 * labels, threshold first.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data
{
    public class MaxFlowEventThreshold
    {
        public byte MeasurementCounter;
        public decimal FlowThresholdDv;

        public override string ToString()
        {
            return String.Format("próg przepływu dv: {0} licznik: {1}", FlowThresholdDv, MeasurementCounter);
        }
    }
}
