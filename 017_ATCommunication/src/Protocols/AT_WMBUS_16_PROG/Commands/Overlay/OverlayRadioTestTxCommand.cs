/*
 * Runs a radio transmit test and decodes the eight-byte reply exactly as OverlayRadioTestRxCommand
 * does.
 */
using System;
using AT.Communication.Protocols.AT_WMBUS_16_PROG.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Overlay
{
    public class OverlayRadioTestTxCommand : CommandDataBase
    {
        public RadioData RadioData { get; private set; }

        public override CommandTypes Type
        {
            get { return CommandTypes.OverlayRadioTestTx; }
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

            // Any length other than eight throws ArgumentOutOfRangeException before RadioData is
            // replaced.
            if (data.Length != 8)
                throw new ArgumentOutOfRangeException("data");

            // For example, byte 0 gives -130 and byte 255 gives -2.5.
            var signalLevel = data[0] * 0.5 - 130d;

            // For example, 0xFF reads as -1, giving -2115.885417, and adding one step gives 0;
            // 0x01 gives 2115.885417.
            var frequencyOffset = (sbyte)data[1] * 2115.885417;
            if (frequencyOffset < 0d)
                frequencyOffset += 2115.885417;

            var firstValue = BitConverterExtension.ToUInt16(data, 2, false);
            var secondValue = BitConverterExtension.ToUInt16(data, 4, false);
            var thirdValue = BitConverterExtension.ToUInt16(data, 6, false);

            RadioData = new RadioData(signalLevel, frequencyOffset, firstValue, secondValue, thirdValue);
        }
    }
}
