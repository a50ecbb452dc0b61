/*
 * Maximum-threshold register for hardware 10 whose default comes from the base CalculateValue
 * applied to 17.
 */
namespace CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_10.Registers
{
    public class ThresholdMax : AT_Wmbus_08.Registers.ThresholdMax
    {
        public override decimal DefaultValue => CalculateValue(17);

        public ThresholdMax(decimal pulseWeight) : base(pulseWeight)
        {
        }

        protected ThresholdMax() : base()
        {
        }
    }
}
