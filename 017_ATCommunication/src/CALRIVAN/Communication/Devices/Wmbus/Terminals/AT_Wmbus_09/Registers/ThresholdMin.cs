/*
 * Minimum-threshold register for hardware 9 with a fixed default of 20, independent of the pulse
 * weight passed in.
 */
namespace CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_09.Registers
{
    public class ThresholdMin : AT_Wmbus_08.Registers.ThresholdMin
    {
        public override decimal DefaultValue => 20m;

        public ThresholdMin(decimal pulseWeight) : base(pulseWeight)
        {
        }

        protected ThresholdMin() : base()
        {
        }
    }
}
