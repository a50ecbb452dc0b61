/*
 * Reverse-pulse register for hardware 9 that accepts 133 to 8333 and defaults to 133, its lower
 * bound; the protected constructor serves subclasses.
 */
namespace CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_09.Registers
{
    public class DefReversePulses : AT_Wmbus_08.Registers.DefReversePulses
    {
        public override decimal MaxValue => 8333m;

        public override decimal MinValue => 133m;

        public override decimal DefaultValue => MinValue;
        public DefReversePulses(decimal pulseWeight) : base(pulseWeight)
        {
        }

        protected DefReversePulses() : base()
        {
        }
    }
}
