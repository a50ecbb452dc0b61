/*
 * Decodes a one-byte reply whose low four bits are separate flags. The flags are exposed through
 * the nested PeripheralsFlags struct, built from that byte.
 */
using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses
{
    public class UscPeripheralsFlagsResponse : UfrmDataResponseBase
    {
        public PeripheralsFlags Flags { get; private set; }

        protected override void DecodeData(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            // Exactly one byte; an empty or longer payload throws.
            if (data.Length != 1)
                throw new ArgumentOutOfRangeException("Wrong data lenght");

            Flags = new PeripheralsFlags(data[0]);
        }

        /// <summary>
        /// Value type holding one bool per tested bit; it is built only from the flag byte.
        /// </summary>
        public struct PeripheralsFlags
        {
            public bool HallCurrent;
            public bool HallSave;
            public bool Flash;
            public bool Nfc;

            public PeripheralsFlags(byte flagbyte)
            {
                // Bit 3 is HallCurrent, bit 2 HallSave, bit 1 Flash and bit 0 Nfc; the upper four
                // bits are ignored. 0x0A sets HallCurrent and Flash.
                HallCurrent = (flagbyte & 0x08) == 0x08;
                HallSave = (flagbyte & 0x04) == 0x04;
                Flash = (flagbyte & 0x02) == 0x02;
                Nfc = (flagbyte & 0x01) == 0x01;
            }
        }
    }
}
