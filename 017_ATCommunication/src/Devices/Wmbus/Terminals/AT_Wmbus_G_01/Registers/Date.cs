/*
 * Packs a calendar date for register 15 into two bytes. The day sits in bits 0 to 4 of byte 0 and
 * the month in the low nibble of byte 1. A 7-bit year offset from 2000 is split across the top
 * bits of both bytes.
 */
using System;using AT.Communication.Registers;
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
    public class Date : Register<DateTime>
    {
        public override byte Length
        {
            get { return 2; }
            set { }
        }

        public override byte Number
        {
            get { return 15; }
        }

        public override bool IsReadOnly
        {
            get { return  false; }
        }

        protected override DateTime OnDecode(byte[] data)
        {
            var day   = data[0] & 31;
            var month = (data[1] & 15);
            // Example: 17 May 2023 encodes as 241, 37; decoding takes 7 from byte 0 and 16 from
            // byte 1, giving year 23.
            return new DateTime(2000 + (((data[0] >> 5) & 7) | ((data[1] & 0xF0) >> 1)),
                                month,
                                day);
        }

        protected override byte[] OnEncode(DateTime value)
        {
            var data = new byte[2];
            data[0] = (byte)value.Day;
            data[1] = (byte)value.Month;
            var year = (byte)(value.Year - 2000);
            data[0] = (byte)(data[0] | ((year & 7) << 5));
            data[1] = (byte)(data[1] | ((year & (120)) << 1));
            return data;
        }
    }
}
