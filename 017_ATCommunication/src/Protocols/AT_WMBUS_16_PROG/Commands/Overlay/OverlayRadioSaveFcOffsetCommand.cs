/*
 * Sends a signed 12-bit radio frequency offset as two bytes, with the high byte first.
 */
using System;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Overlay
{
    public class OverlayRadioSaveFcOffsetCommand : CommandDataBase
    {
        /// <summary>
        /// The limits are -2048 and 2047, the range of a signed 12-bit value; the constructor
        /// rejects anything outside that range.
        /// </summary>
        public static short MinFcOffset = (short)(Math.Pow(2d, 11d) * -1d);
        public static short MaxFcOffset = (short)(Math.Pow(2d, 11d) - 1d);

        public short FcOffset { get; private set; }

        public override CommandTypes Type
        {
            get { return CommandTypes.OverlayRadioSaveFcOffset; }
        }

        public OverlayRadioSaveFcOffsetCommand(short fcOffset)
        {
            if (fcOffset > MaxFcOffset || fcOffset < MinFcOffset)
                throw new ArgumentOutOfRangeException("fcOffset");

            FcOffset = fcOffset;
        }

        protected override void DecodeCommandData(byte[] commandData)
        {
        }

        protected override byte[] EncodeCommandData()
        {
            var bytes = BitConverter.GetBytes(FcOffset);
            // On a little-endian host this puts the high byte first.
            Array.Reverse(bytes);

            if (bytes[0] > 128)
                bytes[0] |= 8;

            // Keeps only the low four bits of the high byte. For example, -1 becomes 0x0F, 0xFF
            // and 2047 becomes 0x07, 0xFF, and OverlayRadioGetFcOffsetCommand decodes both back to
            // the same values.
            bytes[0] &= 15;

            return bytes;
        }
    }
}
