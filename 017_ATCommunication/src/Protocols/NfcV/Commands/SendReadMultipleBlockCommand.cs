/*
 * Builds a multiple-block read frame whose length follows DeviceData's addressing flag;
 * SendReadMultipleBlockCommandCustom2 runs it once per 32-block chunk.
 */
using System;
using AT.Prototypes;

namespace AT.Communication.Protocols.NfcV.Commands
{
    public class SendReadMultipleBlockCommand : CommandTaskBase
    {
        private readonly byte[] _startAddress;
        private readonly byte _nbOfBlockToRead;
        private readonly DeviceData _deviceData;

        public SendReadMultipleBlockCommand(INfcVDataSource dataSource, byte[] startAddress, byte nbOfBlockToRead, DeviceData deviceData) : base(dataSource)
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
            _nbOfBlockToRead = nbOfBlockToRead;
            _deviceData = deviceData;
        }

        public override byte[] GetCommandFrame(byte[] dataToWrite)
        {
            // startAddress holds the high byte first, but the frame carries the low byte first.
            // One-byte mode sends only startAddress[1]; two-byte mode sends startAddress[1] then
            // startAddress[0]. Example: {0x01, 0x20} in two-byte mode puts 0x20, 0x01 before the
            // count byte, which is passed through unchanged.
            return !_deviceData.IsBasedOnTwoBytesAddress() ? new byte[] { Helper.FLAGS_HIGH_DATARATE_NBSLOT1_0, Helper.CMD_READ_SEVERAL_BLOCKS, _startAddress[1], _nbOfBlockToRead } : new byte[] { Helper.FLAGS_HIGH_DATARATE_NBSLOT1_2, Helper.CMD_READ_SEVERAL_BLOCKS, _startAddress[1], _startAddress[0], _nbOfBlockToRead };
        }
    }
}
