/*
 * Stop-threshold register for hardware 9 that defaults to its own minimum; the collection shares
 * one instance with the leakage register.
 */
namespace CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_09.Registers
{
    public class ThresholdStop : AT_Wmbus_08.Registers.ThresholdStop
    {
        public override decimal DefaultValue => MinValue;

        public ThresholdStop(decimal pulseWeight) : base(pulseWeight)
        {
            
        }

        protected ThresholdStop() : base()
        {
        }
    }
}
