/*
 * Narrows the inherited reverse-pulse setting to the range 133 to 8333 and keeps the pulse-weight
 * constructor.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_11.Registers
{
    public class DefReversePulses : AT_Wmbus_08.Registers.DefReversePulses
    {
        public override decimal MaxValue
        {
            get { return 8333; }
        }

        public override decimal MinValue
        {
            get { return 133; }
        }

        public override decimal DefaultValue
        {
            // The default follows MinValue, so changing the lower bound moves the default with it.
            get { return MinValue; }
        }

        public DefReversePulses(decimal pulseWeight)
            : base(pulseWeight)
        {
        }

        protected DefReversePulses()
        {
        }
    }
}
