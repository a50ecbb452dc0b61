/*
 * Writes a byte array of any length through the NfcV data source in four-byte blocks. Each block
 * is one single-block write at the next consecutive address. A block is retried while its response
 * starts with 0x01.
 */
using System;
using AT.Prototypes;

namespace AT.Communication.Protocols.NfcV.Commands
{
    public class SendWriteMultipleBlockCommand : CommandTaskBase
    {
        private readonly DeviceData _deviceData;
        private readonly byte[] _startAddress;

        public SendWriteMultipleBlockCommand(INfcVDataSource dataSource, byte[] startAddress, byte[] dataToWrite, DeviceData deviceData) : base(dataSource, dataToWrite)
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

        public override byte[] Run()
        {
            var responseFrame = new byte[] {0x01};

            long tries = 0;
            var dataLengthModif = DataToWrite.Length;
            // Rounds the length up to a multiple of four, so 6 becomes 8; the added bytes are
            // filled with 0xFF.
            while ((dataLengthModif % 4) != 0)
            {
                dataLengthModif += 1;
            }

            var dataToWriteModif = new byte[dataLengthModif];

            for (var index = 0; index < dataLengthModif; index++)
            {
                if (index < DataToWrite.Length)
                {
                    dataToWriteModif[index] = DataToWrite[index];
                }
                else dataToWriteModif[index] = 0xFF;
            }

            // The start address is converted to an int so it can be advanced by one per block and
            // converted back for each write.
            var intStartAddress = Helper.Convert2BytesHexaFormatToInt(_startAddress);
            var converterIntTo2BytesHexaFormat = Helper.ConvertIntTo2BytesHexaFormat(intStartAddress);

            for (var index = 0; index < dataLengthModif; index += 4)
            {
                var manSpecPart1 = converterIntTo2BytesHexaFormat[0];
                var manSpecPart2 = converterIntTo2BytesHexaFormat[1];

                // The address advances before the retries, but the retries use the two bytes
                // captured above. Every attempt of a block therefore targets the same address.
                intStartAddress += 1;
                converterIntTo2BytesHexaFormat = Helper.ConvertIntTo2BytesHexaFormat(intStartAddress);
                responseFrame[0] = 0x01;
                // tries runs 0, 1, 2, so a block gets at most three attempts. If the last attempt
                // still begins with 0x01, that response is returned and the remaining blocks are
                // skipped.
                while (responseFrame[0] == 0x01 && tries <= 2)
                {
                    responseFrame = new SendWriteSingleBlockCommand(DataSource, new[] {manSpecPart1, manSpecPart2}, new[] {dataToWriteModif[index], dataToWriteModif[index + 1], dataToWriteModif[index + 2], dataToWriteModif[index + 3]}, _deviceData).Run();
                    tries++;
                }
                if (responseFrame[0] == 0x01)
                {
                    return responseFrame;
                }
                tries = 0;
            }

            // With empty data no block is written, and the initial one-byte array holding 0x01 is
            // returned.
            return responseFrame;
        }

        public override byte[] GetCommandFrame(byte[] dataToWrite)
        {
            // Returns its input unchanged, because this command builds no frame of its own; Run
            // drives the single-block writes instead.
            return dataToWrite;
        }
    } //class SendWriteMultipleBlockCommand: CommandTaskBase
}
