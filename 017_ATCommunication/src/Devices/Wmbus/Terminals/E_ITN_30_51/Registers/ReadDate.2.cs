/*
 * Packs a date into two bytes. The day sits in bits 0–4 of the first byte. The month is split
 * between bits 5–7 of the first byte and bit 0 of the second. The year, as an offset from 2000,
 * fills the upper seven bits of the second byte.
 */
using System;
using AT.Communication.Registers;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_51.Registers
{
    public class ReadDate : Register<DateTime>
    {
        public override byte Length { get { return 2; } set { ; } }
        public override byte Number { get { return 0x04; } }
        public override bool IsReadOnly { get { return true; } }

        protected override DateTime OnDecode(byte[] data)
        {
            int day = data[0] & 0x1F;
            int month = ((data[0] & 0xE0) >> 5) | ((data[1] & 0x01) << 3);
            int year = ((data[1] & 0xFE) >> 1) + 2000;
            return new DateTime(year, month, day);
        }

        /// <summary>
        /// Example: day 15, month 3 and year offset 24 give 0x0F | 0x60 = 0x6F and 0x30, which
        /// decode back the same. The seven-bit mask keeps only years 2000–2127.
        /// </summary>
        protected override byte[] OnEncode(DateTime value)
        {
            byte[] buffer = new byte[2];

            byte day = (byte)value.Day;
            byte month = (byte)value.Month;
            byte year = (byte)((value.Year - 2000) & 0x7F);

            buffer[0] = day;
            buffer[0] |= (byte)(month << 5);
            buffer[1] = (byte)(month >> 3);
            buffer[1] |= (byte)(year << 1);

            return buffer;
        }
    }
}
