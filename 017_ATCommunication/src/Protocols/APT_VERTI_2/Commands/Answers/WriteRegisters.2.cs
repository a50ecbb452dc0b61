/*
 * Answer listing register codes after the status byte, one byte per code.
 */
using System;
using AT.Communication.Devices.Tcp.APT_VERTI_2;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_VERTI_2.Commands.Answers
{
    public class WriteRegisters : AnswerBase
    {
        #region Constructors

        public WriteRegisters()
        {
        }

        public WriteRegisters(byte[] encodedData)
            : base(encodedData)
        {
        }

        public WriteRegisters(StatusCodes statusCode, RegisterCodes[] invalidRegisters)
        {
            // Both fields are set before Encode, which reads them.
            InvalidRegisters = invalidRegisters;
            StatusCode = statusCode;
            Encode();
        }

        #endregion

        #region Properties

        public RegisterCodes[] InvalidRegisters { get; private set; }

        public override CommandCodes Code { get { return CommandCodes.WriteRegisters; } }

        #endregion

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException("encodedData");
            // Only the status byte is required, and a one-byte payload decodes to an empty array
            // rather than null.
            if (encodedData.Length < 1) throw new ArgumentOutOfRangeException("encodedData");

            StatusCode = (StatusCodes)encodedData[0];
            RegisterCodes[] result = new RegisterCodes[encodedData.Length - 1];
            // For payload [0x00, 0x05, 0x07] the status is 0x00 and InvalidRegisters holds codes 5
            // and 7.
            for (int i = 0; i < result.Length; i++) result[i] = (RegisterCodes)encodedData[i + 1];

            InvalidRegisters = result;
        }

        protected override byte[] OnEncode()
        {
            // A null list encodes as the status byte alone.
            if (InvalidRegisters == null) return new[] { (byte)StatusCode };

            // Length is one status byte plus one per code, so two codes give a three-byte payload;
            // each code is cast to a single byte.
            byte[] result = new byte[InvalidRegisters.Length + 1];
            result[0] = (byte)StatusCode;
            for (int i = 1; i < result.Length; i++) result[i] = (byte)InvalidRegisters[i - 1];

            return result;
        }
    }
}
