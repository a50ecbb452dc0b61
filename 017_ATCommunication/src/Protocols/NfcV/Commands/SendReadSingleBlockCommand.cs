/*
 * Builds a single-block read frame whose length follows DeviceData's addressing flag. One-byte
 * mode sends only the low address byte startAddress[1]; two-byte mode sends startAddress[1] then
 * startAddress[0]. SendReadMultipleBlockCommandCustom and
 * SendSeveralReadSingleBlockCommandsNbBlocks run it once per block and treat the first reply byte
 * as a status.
 */
using System;
using AT.Prototypes;

namespace AT.Communication.Protocols.NfcV.Commands
{
    public class SendReadSingleBlockCommand : CommandTaskBase
    {
        private readonly byte[] _startAddress;
        private readonly DeviceData _deviceData;

        public SendReadSingleBlockCommand(INfcVDataSource dataSource, byte[] startAddress, DeviceData deviceData) : base(dataSource)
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
            return !_deviceData.IsBasedOnTwoBytesAddress() ? new byte[] { Helper.FLAGS_HIGH_DATARATE_NBSLOT1_0, Helper.CMD_READ_SINGLE_BLOCK, _startAddress[1] } : new byte[] { Helper.FLAGS_HIGH_DATARATE_NBSLOT1_2, Helper.CMD_READ_SINGLE_BLOCK, _startAddress[1], _startAddress[0] };
        }
    }
}
