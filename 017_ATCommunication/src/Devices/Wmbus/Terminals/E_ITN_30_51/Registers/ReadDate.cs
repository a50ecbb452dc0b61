/*
 * Decodes register 4, a read-only date packed into two bytes: in byte 0, bits 0–4 hold the day and
 * bits 5–7 the low three month bits; in byte 1, bit 0 holds the high month bit and bits 1–7 the
 * years after 2000.
 */
using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_51.Registers
{
    public class ReadDate : Register<DateTime>
    {
        public override Byte Length
        {
            get
            {
                return 2; //Ilość danych do odkodowania i zakodowania. Jest częścią info z treści.
            }
            set
            {
            }
        }

        public override Byte Number
        {
            get
            {
                return 4;
            }
        }

        public override Boolean IsReadOnly
        {
            get
            {
                return true;
            }
        }

        protected override DateTime OnDecode(Byte[] data)
        {
            // Bytes 0x8F, 0x2E decode to day 15, month 4 and year offset 23; a zero or
            // out-of-range day or month makes the DateTime constructor throw.
            var day = data[0] & 0x1F;
            var month = ((data[0] & 0xE0) >> 5) | ((data[1] & 0x01) << 3);
            var year = ((data[1] & 0xFE) >> 1) + 2000;

            return new DateTime(year, month, day);
        }

        protected override Byte[] OnEncode(DateTime value)
        {
            var data = new Byte[Length];
            Byte day = (Byte)value.Day;
            Byte month = (Byte)value.Month;
            // Only seven year bits are kept, so stored years wrap every 128.
            Byte year = (Byte)((value.Year - 2000) & 0x7F);

            data[0] = day;
            data[0] = (Byte)(data[0] | (month << 5));
            data[1] = (Byte)(month >> 3);
            data[1] = (Byte)(data[1] | (year << 1));

            return data;
        }
    }
}
