/*
 * Maximum-threshold register for hardware 9 with a fixed default of 2040, independent of the pulse
 * weight passed in.
 */
namespace CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_09.Registers
{
    public class ThresholdMax : AT_Wmbus_08.Registers.ThresholdMax
    {
        public override decimal DefaultValue => 2040m;
        public ThresholdMax(decimal pulseWeight) : base(pulseWeight)
        {
        }

        protected ThresholdMax() : base()
        {
        }
    }
}
