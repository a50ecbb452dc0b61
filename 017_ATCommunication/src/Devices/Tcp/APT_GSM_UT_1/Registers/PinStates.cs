/*
 * Read-only 1-byte register (number 20) whose low four bits give the states of pins 0 to 3 as 0 or
 * 1. Encoding is not supported.
 */
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data;
using AT.Communication.Registers;
using System;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    public class PinStates : Register<Data.PinStates>
    {
        public override byte Length
        {
            get { return 1; }
            set { }
        }

        public override byte Number
        {
            get { return 20; }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        protected override Data.PinStates OnDecode(byte[] data)
        {
            var value = data[0];

            // Each pin's bit is shifted down and masked to 0 or 1, and the upper four bits are
            // ignored. For example, 0x0A gives Pin1State = 1, Pin3State = 1, and the others 0.
            return new Data.PinStates()
            {
                Pin0State = (byte)(value & 0x01),
                Pin1State = (byte)((value >> 0x01) & 0x01),
                Pin2State = (byte)((value >> 0x02) & 0x01),
                Pin3State = (byte)((value >> 0x03) & 0x01),
            };
        }

        protected override byte[] OnEncode(Data.PinStates value)
        {
            throw new NotSupportedException();
        }
    }
}
