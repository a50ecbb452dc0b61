/*
 * Turns the first byte of a register payload into a flow value by multiplying it by 15 and by the
 * pulse weight.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Data;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_11.Registers
{
    public class Flow10Sec : AT_Wmbus_08.Registers.Flow10Sec
    {
        public Flow10Sec(decimal pulseWeight) : base(pulseWeight)
        {
        }

        protected override decimal OnDecode(byte[] data)
        {
            // Only data[0] is read; for example, byte 4 with weight 0.01 gives 15 * 4 * 0.01 =
            // 0.6.
            return (15*data[0])*PulseWeight;
        }
    }
}
