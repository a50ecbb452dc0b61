/*
 * Reverse-pulse register for hardware 10 that accepts 1333 to 83333 and defaults to 1333, its
 * lower bound; the protected constructor serves subclasses.
 */
namespace CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_10.Registers
{
    public class DefReversePulses : AT_Wmbus_08.Registers.DefReversePulses
    {
        public override decimal MaxValue => 83333m;

        public override decimal MinValue => 1333m;

        public override decimal DefaultValue => MinValue;
        public DefReversePulses(decimal pulseWeight) : base(pulseWeight)
        {
        }

        protected DefReversePulses() : base()
        {
        }
    }
}
