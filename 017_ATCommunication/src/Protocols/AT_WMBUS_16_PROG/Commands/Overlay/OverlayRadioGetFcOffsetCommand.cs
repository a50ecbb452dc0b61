/*
 * Requests the radio frequency offset and decodes the two-byte reply as a signed 12-bit value.
 */
using System;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Overlay
{
    public class OverlayRadioGetFcOffsetCommand : CommandDataBase
    {
        public short? FcOffset { get; private set; }

        public override CommandTypes Type
        {
            get { return CommandTypes.OverlayRadioGetFcOffset; }
        }

        protected override void DecodeCommandData(byte[] commandData)
        {
        }

        protected override byte[] EncodeCommandData()
        {
            return new byte[0];
        }

        public override void DecodeRecivedData(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            if (data.Length != 2)
                throw new ArgumentOutOfRangeException("data");

            // On a little-endian host, reversing puts the first byte in the high position; the
            // caller's array is changed in place.
            Array.Reverse(data);
            var offset = BitConverter.ToInt16(data, 0);

            // Extend the sign of the 12 bit value.
            if (offset >= 2048)
                offset = (short)(offset | 0xF000);

            // For example, 0x0F, 0xFF reads as 4095 and becomes -1; 0x08, 0x00 reads as 2048 and
            // becomes -2048; 0x07, 0xFF stays 2047.
            FcOffset = offset;
        }
    }
}
