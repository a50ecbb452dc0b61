/*
 * Decodes register 16 as a time of day from byte 0 seconds, byte 1 minutes and byte 2 hours, with
 * byte 3 unused.
 */
using System;using AT.Communication.Registers;
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
    public class Time : Register<TimeSpan>
    {
        public override byte Length
        {
            get { return 4; }
            set { }
        }

        public override byte Number
        {
            get { return 16; }
        }

        public override bool IsReadOnly
        {
            get { return  false; }
        }

        protected override TimeSpan OnDecode(byte[] data)
        {
            return new TimeSpan(data[2], data[1], data[0]);
        }

        protected override byte[] OnEncode(TimeSpan value)
        {
            // Encoding uses the host's current local time of day rather than the value argument,
            // in the same byte order.
            var  now = DateTime.Now.TimeOfDay;
            return new byte[] { (byte)now.Seconds, (byte)now.Minutes, (byte)now.Hours, 0 };
        }
    }
}
