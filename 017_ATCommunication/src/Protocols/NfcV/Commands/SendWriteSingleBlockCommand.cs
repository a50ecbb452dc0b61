/*
 * Builds the command frame for writing one four-byte block at a given address. It uses two address
 * bytes or one, depending on the device data.
 */
using System;
using AT.Prototypes;

namespace AT.Communication.Protocols.NfcV.Commands
{
    public class SendWriteSingleBlockCommand : CommandTaskBase
    {
        private readonly byte[] _startAddress;
        private readonly DeviceData _deviceData;

        public SendWriteSingleBlockCommand(INfcVDataSource dataSource, byte[] startAddress, byte[] dataToWrite, DeviceData deviceData) : base(dataSource, dataToWrite)
        {
            if (startAddress == null)
            {
                throw new ArgumentNullException("startAddress");
            }
            if (deviceData == null)
            {
                throw new ArgumentNullException("deviceData");
            }
            _startAddress = startAddress;
            _deviceData = deviceData;
        }

        public override byte[] GetCommandFrame(byte[] dataToWrite)
        {
            if (dataToWrite == null)
            {
                throw new ArgumentNullException("dataToWrite");
            }

            byte[] commandFrame;

            // Two-byte addressing gives eight bytes: a first byte, 0x21, address byte 1, then
            // address byte 0, then four data bytes. For a non-matching manufacturer, address
            // {0x00, 0x05} gives 0x0A, 0x21, 0x05, 0x00, d0..d3.
            if (_deviceData.IsBasedOnTwoBytesAddress())
            {
                // A matching manufacturer name changes only the first byte: 0x4A instead of 0x0A
                // here, and 0x42 instead of 0x02 below.
                if (_deviceData.GetManufacturer() == "Texas Instruments")
                {
                    commandFrame = new byte[] {0x4A, 0x21, _startAddress[1], _startAddress[0], dataToWrite[0], dataToWrite[1], dataToWrite[2], dataToWrite[3]};
                }
                else
                {
                    commandFrame = new byte[] {0x0A, 0x21, _startAddress[1], _startAddress[0], dataToWrite[0], dataToWrite[1], dataToWrite[2], dataToWrite[3]};
                }
            }
            else
            {
                // One-byte addressing drops address byte 0 but still reads index 1, so the start
                // address needs two bytes in both modes. dataToWrite needs at least four bytes,
                // and only the first four are used.
                if (_deviceData.GetManufacturer() == "Texas Instruments")
                {
                    commandFrame = new byte[] {0x42, 0x21, _startAddress[1], dataToWrite[0], dataToWrite[1], dataToWrite[2], dataToWrite[3]};
                }
                else commandFrame = new byte[] {0x02, 0x21, _startAddress[1], dataToWrite[0], dataToWrite[1], dataToWrite[2], dataToWrite[3]};
            }
            return commandFrame;
        }
    } //class SendWriteSingleBlockCommand
}
