/*
 * Narrows the inherited reverse-pulse register to 133–8333 and makes the lower bound its default
 * value.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using AT.Communication.Registers;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_11.Registers
{
    #region Class DefReversePulses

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
            // Tied to MinValue, so a change to the lower bound also moves the default.
            get { return MinValue; }
        }


        #region Constructors

        public DefReversePulses(decimal pulseWeight) : base(pulseWeight) {}
        protected DefReversePulses() {}

        #endregion
    }

    #endregion
}
