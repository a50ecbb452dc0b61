/*
 * Reads a block range with as few multi-block requests as possible. The start is rounded down to a
 * multiple of 32, and each SendReadMultipleBlockCommand fetches one 32-block chunk into a buffer.
 * The requested blocks are then cut out of that buffer. The result has the same shape as the
 * single-block readers: a status byte followed by four bytes per block.
 */
using System;
using AT.Prototypes;

namespace AT.Communication.Protocols.NfcV.Commands
{
    public class SendReadMultipleBlockCommandCustom2 : CommandTaskBase
    {
        private readonly byte[] _bNbOfBlockToRead;
        private readonly DeviceData _deviceData;
        private readonly byte[] _startAddress;

        public SendReadMultipleBlockCommandCustom2(INfcVDataSource dataSource, byte[] startAddress, byte[] bNbOfBlockToRead, DeviceData deviceData) : base(dataSource)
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
            // If problem found, set to false
            // ReSharper disable once InconsistentNaming
            bool isOk = true;

            int iNbOfBlocksToRead = Helper.Convert2BytesHexaFormatToInt(_bNbOfBlockToRead);
            int iStartAddress = Helper.Convert2BytesHexaFormatToInt(_startAddress) / 32 * 32;

            // Calculate the number of loop for reading 128 bytes per read operations
            int iNbOfaveragedLecture;
            // The blocks to cover include those skipped by rounding down, and the chunk count is
            // that total divided by 32, rounded up. Example: start 37 with 40 blocks gives an
            // aligned start of 32, 40 + 5 = 45 blocks to cover, 2 chunks, a 257-byte buffer and an
            // offset of 20 bytes later.
            int iNbOfBlocksToCover = iNbOfBlocksToRead + Helper.Convert2BytesHexaFormatToInt(_startAddress) % 32;
            if (iNbOfBlocksToCover % 32 == 0)
            {
                iNbOfaveragedLecture = iNbOfBlocksToCover / 32;
            }
            else
            {
                iNbOfaveragedLecture = iNbOfBlocksToCover / 32 + 1;
            }

            byte[] bSTartReadAddress = Helper.ConvertIntTo2BytesHexaFormat(iStartAddress);

            var readData = new byte[iNbOfaveragedLecture * 128 + 1];
            var readDataToReturn = new byte[iNbOfBlocksToRead * 4 + 1];

            // The memory size string is padded to four digits and split into high and low bytes
            // for the bound test below. A chunk that fails the test is not requested, and its
            // buffer bytes stay 0.
            byte[] bLastAddress = Helper.ConvertStringToHexBytesArray(Helper.StringForceDigit(_deviceData.GetMemorySize(), 4));

            for (int k = 0; k < iNbOfaveragedLecture; k++)
            {
                // Incremente the address of a tag page
                int iPage = bSTartReadAddress[0] + k / 8;
                // For an aligned start of 32 (bytes 0x00, 0x20), chunk 1 gives page 0 block 64 and
                // chunk 8 gives page 1 block 32.
                int iBlock = bSTartReadAddress[1] + k * 32 - iPage * 256;

                if ((iBlock <= bLastAddress[1]) || (iPage <= bLastAddress[0]))
                {
                    // Send read command
                    var cmd = new SendReadMultipleBlockCommand(DataSource, new byte[] { (byte)iPage, (byte)iBlock }, 0x1F, _deviceData).Run();
                    if (cmd[0] != 0)
                    {
                        isOk = false;
                    }
                    // A status of 1 ends the whole read and returns that chunk's reply unchanged
                    // instead of the sliced array.
                    if (cmd[0] == 1)
                    {
                        return cmd;
                    }
                    if (k == 0)
                    {
                        for (int j = 0; j <= 128; j++)
                        {
                            readData[j] = cmd[j];
                        }
                    }
                    else
                    {
                        for (int j = 1; j <= 128; j++)
                        {
                            readData[k * 128 + j] = cmd[j];
                        }
                    }
                }
            }

            int start = Helper.Convert2BytesHexaFormatToInt(_startAddress);
            long offset = 4 * (start % 32);
            int blockSize = Helper.Convert2BytesHexaFormatToInt(_bNbOfBlockToRead);
            // Copies the requested blocks out past the offset. In the example above, buffer
            // indices 21 to 180 become result indices 1 to 160.
            for (int i = 1; i <= blockSize * 4; i++)
            {
                readDataToReturn[i] = readData[offset + i];
            }

            // If only one problem occurs, set start to one error
            if (isOk)
            {
                readDataToReturn[0] = readData[0];
            }
            else
            {
                // Any nonzero chunk status makes the result status 0xAF; otherwise the first
                // chunk's status is kept.
                readDataToReturn[0] = 0xAF;
            }
            return readDataToReturn;
        }
    }
}
