/*
 * Leakage register for hardware 9 whose default is its own minimum value, built from a stop
 * threshold.
 */
namespace CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_09.Registers
{
    public class DefLeakage : AT_Wmbus_08.Registers.DefLeakage
    {
        public override decimal DefaultValue => MinValue;

        public DefLeakage(ThresholdStop thresholdStop) : base(thresholdStop)
        {
        }
    }
}
