/*
 * Requests a voltage reading and converts the two-byte reply using the supply voltage passed to
 * the constructor.
 */
using System;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Overlay
{
    public class OverlayGetVoltageCommand : CommandDataBase
    {
        public double Vcc { get; private set; }

        public double? Voltage { get; private set; }

        public double? Curent { get; private set; }

        public override CommandTypes Type
        {
            get { return CommandTypes.OverlayGetVoltage; }
        }

        public OverlayGetVoltageCommand(double vcc)
        {
            Vcc = vcc;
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

            // Reverses the caller's array in place so that, on a little-endian host, the first
            // received byte becomes the high byte.
            Array.Reverse(data);
            var rawValue = BitConverter.ToUInt16(data, 0);

            // For example, bytes 0x08, 0x00 give 2048, so with Vcc 3.3 the Voltage is 1.65 and
            // Curent is 1.65*5/33 = 0.25.
            Voltage = rawValue * Vcc / 4096d;
            Curent = Voltage * 5 / 33;
        }
    }
}
