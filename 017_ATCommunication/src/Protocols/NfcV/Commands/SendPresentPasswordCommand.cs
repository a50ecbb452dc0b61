using System;
using AT.Prototypes;

namespace AT.Communication.Protocols.NfcV.Commands
{
    /// <summary>
    /// Presents a 4-byte password to the tag. Byte 0x02 precedes the password number.
    /// </summary>
    public class SendPresentPasswordCommand : CommandTaskBase
    {
        private readonly byte _passwordNumber;
        private readonly byte[] _passwordData;
        private readonly byte _commandByte;

        /// <summary>
        /// Initializes a new instance of the SendPresentPasswordCommand class.
        /// </summary>
        /// <param name="dataSource">Data source of the command</param>
        /// <param name="passwordNumber">Number of the password</param>
        /// <param name="passwordData">Password data</param>
        /// <param name="write"><value>true</value> to perform a write operation, otherwise <value>false</value>, defaults to false</param>
        public SendPresentPasswordCommand(INfcVDataSource dataSource, byte passwordNumber, byte[] passwordData, bool write = false) : base(dataSource)
        {
            // Only the first four bytes of passwordData are sent. A shorter array fails later,
            // when the frame is built.
            if (passwordData == null)
            {
                throw new ArgumentNullException("passwordData");
            }

            _passwordNumber = passwordNumber;
            _passwordData = passwordData;
            _commandByte = (byte)(write ? 0xB1 : 0xB3);
        }

        public override byte[] GetCommandFrame(byte[] dataToWrite)
        {
            return new byte[] { 0x02, _commandByte, 0x02, _passwordNumber, _passwordData[0], _passwordData[1], _passwordData[2], _passwordData[3] };
        }
    }
}
