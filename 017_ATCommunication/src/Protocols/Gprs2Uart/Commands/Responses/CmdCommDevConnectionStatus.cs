/*
 * Decodes the connection-status reply into GSM, cell and server connection fields. The payload has
 * a fixed layout of at least 56 bytes, and bytes beyond offset 55 are ignored.
 */
using System;
using System.Text;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Gprs2Uart.Commands.Responses
{
    public class CmdCommDevConnectionStatus : CommandDataResponse<CommandCodes, StatusCodes>
    {
        public byte GsmState { get; private set; }
        public sbyte RssiGsm { get; private set; }
        public UInt16 LocalAreaCode { get; private set; }
        public UInt16 CellId { get; private set; }
        public string AddressIp { get; private set; }
        public string ServerName { get; private set; }
        public UInt16 ConnectionPort { get; private set; }
        public override CommandCodes Code
        {
            get { return CommandCodes.CmdCommDevConnectionStatus; }
        }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }

            // The minimum of 56 covers the last field, the port at offsets 54 and 55.
            if (encodedData.Length < 56)
            {
                throw new ArgumentException("Incorrect data lenght");
            }

            GsmState = encodedData[0];
            // The signal value is signed. Example: byte 0xB0 is read as -80.
            RssiGsm = (sbyte)encodedData[1];
            LocalAreaCode = BitConverterExtension.ToUInt16(encodedData, 2, true);
            CellId = BitConverterExtension.ToUInt16(encodedData, 4, true);

            // Offsets 6 to 21 hold the IP address text, cut at the first zero byte. Offsets 22 to
            // 53 hold the 32-byte server name, read as UTF-8.
            AddressIp = StringExtension.GetCharStringStopByte(encodedData, 6, 16, 0x00);
            ServerName = StringExtension.GetString(Encoding.UTF8, encodedData, 0, 22, 32);
            ConnectionPort = BitConverterExtension.ToUInt16(encodedData, 54, true);
        }
    }
}
