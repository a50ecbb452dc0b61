using System;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data
{
    /// <summary>
    /// Holds a flow threshold and a measurement counter. MeasurementTime is that counter expressed
    /// in units of 10, so counter 12 reads as 120.
    /// </summary>
    public class WaterLeakageThreshold
    {
        public decimal FlowThresholdDt;
        public byte MeasurementCounter;

        public ushort MeasurementTime
        {
            get 
            {
                return (ushort)(MeasurementCounter*10);
            }
            set 
            {
                // Integer division truncates, so setting 125 stores 12 and reads back 120. Values
                // above 2559 wrap in the byte cast, so 2560 stores 0.
                MeasurementCounter = (byte) (value/10);
            }
        }

        public override string ToString()
        {
            return String.Format("próg rozruchu przepływu dt: {0} czas pomiaru: {1}", FlowThresholdDt,
                MeasurementTime);
        }
    }
}
