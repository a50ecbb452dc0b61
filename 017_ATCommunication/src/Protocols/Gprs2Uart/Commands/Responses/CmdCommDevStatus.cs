/*
 * Decodes the device status reply into hardware and software numbers, reset data, GSM state,
 * supply voltage, cell data and the ICCID. The payload has a fixed layout of at least 30 bytes.
 * Malformed input raises FormatException, where the other replies here use ArgumentException.
 */
using System;
using System.Text.RegularExpressions;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.Gprs2Uart.Commands.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Gprs2Uart.Commands.Responses
{
    public class CmdCommDevStatus : CommandDataResponse<CommandCodes, StatusCodes>
    {
        public const byte Zero = 0;

        public byte Hw { get; private set; }
        public byte Sw { get; private set; }
        public Resets Resets { get; private set; }
        public byte PinErr { get; private set; }

        public byte GsmState { get; private set; }
        public float Voltage { get; private set; }
        public sbyte RssiGsm { get; private set; }
        public UInt16 LocationAreaCode { get; private set; }
        public UInt16 CellId { get; private set; }
        public string IccId { get; private set; }

        public override CommandCodes Code
        {
            get { return CommandCodes.CmdCommDevStatus; }
        }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }
                        
            // Thirty bytes cover the fixed fields up to offset 19 plus at least ten bytes of ICCID
            // text from offset 20.
            if (encodedData.Length < 30)
            {
                throw new FormatException("Incorrect data lenght");
            }

            // Byte 10 lies between GsmState and Voltage and is required to be zero; any other
            // value rejects the payload.
            if (encodedData[10] != Zero)
                throw new FormatException("10th byte should be zero");

            Hw = encodedData[0];
            Sw = encodedData[1];

            // Bytes 2 to 7, six in all, are handed to Resets.
            Resets = new Resets(encodedData.GetSubArray(2, 6));

            PinErr = encodedData[8];
            GsmState = encodedData[9];
            // BitConverter.ToSingle reads bytes 11 to 14 in the machine's byte order. The 16-bit
            // fields below are read differently, passing true to BitConverterExtension.
            Voltage = BitConverter.ToSingle(encodedData, 11);
            RssiGsm = (sbyte)encodedData[15];

            LocationAreaCode = BitConverterExtension.ToUInt16(encodedData, 16, true);
            CellId = BitConverterExtension.ToUInt16(encodedData, 18, true);

            // Everything from offset 20 to the end is turned into text, trimmed, and stripped of
            // every character that is not a digit.
            IccId = Regex.Replace(BitConverterExtension.ToString(encodedData, 20).Trim(), "[^0-9]", "");
        }
    }
}
