/*
 * Reads the one-byte flow register as 15 × byte × pulse weight; writing this register is refused.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_11.Registers
{
    #region Class Flow10Sec

    public class Flow10Sec : AT_Wmbus_08.Registers.Flow10Sec
    {
        public Flow10Sec(decimal pulseWeight) : base(pulseWeight) {}

        protected override decimal OnDecode(byte[] data)
        {
            // Example: a byte of 4 with pulse weight w decodes to 60w.
            return (15*data[0])*PulseWeight;
        }

        protected override byte[] OnEncode(decimal value)
        {
            // Encoding always throws, which makes the register read-only here.
            throw new NotSupportedException();
        }
    }

    #endregion
}
