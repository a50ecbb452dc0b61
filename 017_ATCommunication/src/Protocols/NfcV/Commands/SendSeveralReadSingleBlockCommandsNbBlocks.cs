/*
 * Reads a number of consecutive blocks, with both start and count given as two-byte values, using
 * one SendReadSingleBlockCommand per block. It returns a status byte followed by four bytes per
 * block. Blocks that keep failing are filled with 0xFF, and the status becomes 0xAF.
 */
using System;
using AT.Prototypes;

namespace AT.Communication.Protocols.NfcV.Commands
{
    public class SendSeveralReadSingleBlockCommandsNbBlocks : CommandTaskBase
    {
        private readonly byte[] _bNbOfBlockToRead;
        private readonly DeviceData _deviceData;
        private readonly byte[] _startAddress;

        public SendSeveralReadSingleBlockCommandsNbBlocks(INfcVDataSource dataSource, byte[] startAddress, byte[] bNbOfBlockToRead, DeviceData deviceData) : base(dataSource, (byte[])null)
        {
            if (startAddress == null)
            {
                throw new ArgumentNullException("startAddress");
            }
            if (bNbOfBlockToRead == null)
            {
                throw new ArgumentNullException("bNbOfBlockToRead");
            }
            if (deviceData == null)
            {
                throw new ArgumentNullException("deviceData");
            }

            _startAddress = startAddress;
            _bNbOfBlockToRead = bNbOfBlockToRead;
            _deviceData = deviceData;
        }

        public override byte[] Run()
        {
            long iNbTries = 0;

            // If problem found, set to false
            // ReSharper disable once InconsistentNaming
            bool isOk = true;

            int iNbOfBlocksToRead = Helper.Convert2BytesHexaFormatToInt(_bNbOfBlockToRead);

            // 4 bytes for each block
            var readData = new byte[iNbOfBlocksToRead * 4 + 1];

            // Read single block
            // Block Select Start Address Counter
            int iStartAddress = Helper.Convert2BytesHexaFormatToInt(_startAddress);
            int i = 0;
            do
            {
                // The address is kept as an int and converted back on each pass, so the increment
                // carries into the high byte; for example, 0x00FF becomes 0x0100.
                byte[] bStartAddress = Helper.ConvertIntTo2BytesHexaFormat(iStartAddress);
                byte[] retVal = null;
                // Status 0x01 is retried until six attempts have been made. iNbTries is reset
                // afterwards so every block gets the same allowance.
                while ((retVal == null) || ((retVal[0] == 0x01) && (iNbTries <= 5)))
                {
                    // Each attempt gets a fresh two-byte address array built from the converted
                    // address.
                    retVal = new SendReadSingleBlockCommand(DataSource, new[] { bStartAddress[0], bStartAddress[1] }, _deviceData).Run();
                    iNbTries++;
                }
                iNbTries = 0;
                if (retVal[0] != 0)
                {
                    isOk = false;
                }
                if (retVal[0] == 0)
                {
                    if (i == 0)
                    {
                        // The first block also copies the status byte into index 0; later blocks
                        // go to i * 4 + 1 through i * 4 + 4.
                        for (int j = 0; j <= 4; j++)
                        {
                            readData[j] = retVal[j];
                        }
                    }
                    else
                    {
                        for (int j = 1; j <= 4; j++)
                        {
                            readData[i * 4 + j] = retVal[j];
                        }
                    }
                }
                else
                {
                    // A failed first block also sets index 0 to 0xFF, which the final check then
                    // replaces with 0xAF.
                    if (i == 0)
                    {
                        for (int j = 0; j <= 4; j++)
                        {
                            readData[j] = 0xFF;
                        }
                    }
                    else
                    {
                        for (int j = 1; j <= 4; j++)
                        {
                            readData[i * 4 + j] = 0xFF;
                        }
                    }
                }
                iStartAddress++;
                i++;
            }
            while (i < iNbOfBlocksToRead);
            // If one problem occured => return fail
            if (!isOk)
            {
                readData[0] = 0xAF;
            }
            return readData;
        }
    }
}
