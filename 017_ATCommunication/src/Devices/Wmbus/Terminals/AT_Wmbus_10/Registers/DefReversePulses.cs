/*
 * Narrows the AT_Wmbus_08 reverse-pulse register to the range 1333 to 83333, with the default
 * equal to the minimum of 1333.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_10.Registers
{
    public class DefReversePulses : AT_Wmbus_08.Registers.DefReversePulses
    {
        public override decimal MaxValue => 83333m;
        public override decimal MinValue => 1333m;

        public override decimal DefaultValue => MinValue;
        public DefReversePulses(decimal pulseWeight) : base(pulseWeight)
        {
        }

        protected DefReversePulses()
        {
        }
    }
}
