/*
 * Keeps the AT_Wmbus_08 maximum-threshold register but replaces its default with
 * CalculateValue(17), passing the pulse weight to the base unchanged.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_10.Registers
{
    public class ThresholdMax : AT_Wmbus_08.Registers.ThresholdMax
    {
        public override decimal DefaultValue => CalculateValue(17);
        public ThresholdMax(decimal pulseWeight) : base(pulseWeight)
        { }
        protected ThresholdMax()
        { }
    }
}
