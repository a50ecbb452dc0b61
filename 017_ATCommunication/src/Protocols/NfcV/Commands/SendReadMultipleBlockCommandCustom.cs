/*
 * Reads a run of blocks one block at a time through SendReadSingleBlockCommand and packs them into
 * one array: a status byte followed by four bytes per block. Blocks that still fail after retries
 * are filled with 0xFF, and the status becomes 0xAE.
 */
using System;
using AT.Prototypes;

namespace AT.Communication.Protocols.NfcV.Commands
{
    public class SendReadMultipleBlockCommandCustom : CommandTaskBase
    {
        private readonly DeviceData _deviceData;

        private readonly byte _nbOfBlockToRead;

        private readonly byte[] _startAddress;

        public SendReadMultipleBlockCommandCustom(INfcVDataSource dataSource, byte[] startAddress, byte nbOfBlockToRead, DeviceData deviceData) : base(dataSource)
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

        public override byte[] Run()
        {
            // Retry counter, reset to 0 after each block so every block gets the same number of
            // attempts. A count of 0 skips the loop and returns only a status byte of 0.
            long iNbTries = 0;

            // If problem found, set to false
            // ReSharper disable once InconsistentNaming
            bool isOk = true;

            // 4 bytes for each block
            var readData = new byte[_nbOfBlockToRead * 4 + 1];

            // Read single block
            for (int i = 0; i <= _nbOfBlockToRead * 4 - 4; i += 4)
            {
                // The page comes from the full 16-bit address and the block from the low byte
                // modulo 256, so the read crosses page boundaries correctly. Example: start {0x00,
                // 0xFE} at block index 3 gives page (254 + 3) / 256 = 1 and block 257 % 256 = 1.
                int iPage = (_startAddress[0] * 256 + _startAddress[1] + i / 4) / 256;
                int iBlock = (_startAddress[1] + i / 4) % 256;
                byte[] retVal = null;
                // Status 0x01 is retried: the first try plus two retries, three attempts in all,
                // and then the last reply is kept.
                while ((retVal == null) || ((retVal[0] == 0x01) && (iNbTries <= 2)))
                {
                    var sendReadSingleBlockCommand = new SendReadSingleBlockCommand(DataSource, new byte[] { (byte)iPage, (byte)iBlock }, _deviceData);
                    retVal = sendReadSingleBlockCommand.Run();
                    iNbTries++;
                }
                iNbTries = 0;
                if (retVal[0] != 0)
                {
                    isOk = false;
                }
                // First block
                if (i == 0)
                {
                    // The first block also copies the status byte into index 0. Later blocks skip
                    // it and land at indices i + 1 to i + 4.
                    for (int j = 0; j <= 4; j++)
                    {
                        if (retVal[0] == 0)
                        {
                            readData[j] = retVal[j];
                        }
                        else
                        {
                            readData[j] = 0xFF;
                        }
                    }
                }
                else
                {
                    for (int j = 1; j <= 4; j++)
                    {
                        if (retVal[0] == 0)
                        {
                            readData[i + j] = retVal[j];
                        }
                        else
                        {
                            readData[i + j] = 0xFF;
                        }
                    }
                }
            }
            // If one problem occured => return fail
            if (!isOk)
            {
                // Overwrites whatever status the first block left, including the 0xFF written for
                // a failed first block.
                readData[0] = 0xAE;
            }
            return readData;
        }
    }
}
