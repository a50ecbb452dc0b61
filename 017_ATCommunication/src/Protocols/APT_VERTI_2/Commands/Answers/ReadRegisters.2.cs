/*
 * Answer carrying a status byte followed by register values coded by RegisterCoderWithLength.
 * Decoding reads the status, decodes the rest into a RegistersCollection, and keeps
 * GetReadRegisters(true) as an array. Encoding sizes the buffer from the coder and writes the
 * registers after the status byte. Coder errors are raised as AtException carrying the first
 * failing register's error.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Devices.Tcp.APT_VERTI_2;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;

namespace AT.Communication.Protocols.APT_VERTI_2.Commands.Answers
{
    public class ReadRegisters : AnswerBase
    {
        #region Constructors

        public ReadRegisters()
        {
        }

        public ReadRegisters(byte[] encodedData)
            : base(encodedData)
        {
        }

        /// <summary>
        /// Encodes at once, so a register error surfaces as an exception from this constructor.
        /// </summary>
        public ReadRegisters(StatusCodes statusCode, ICollection<IRegister> registers)
        {
            StatusCode = statusCode;
            Registers = registers;
            Encode();
        }

        #endregion

        #region Properties

        public override CommandCodes Code { get { return CommandCodes.ReadRegisters; } }
        public ICollection<IRegister> Registers { get; private set; }

        #endregion

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException("encodedData");
            if (encodedData.Length == 0) throw new ArgumentOutOfRangeException("encodedData");

            StatusCode = (StatusCodes)encodedData[0];
            RegistersCollection collection = new RegistersCollection();
            RegisterCoderWithLength coder = new RegisterCoderWithLength(false);
            // Register data starts at offset 1, just after the status byte.
            coder.Decode(collection, encodedData, 1);
            // Registers is assigned before the error check, so it is already set when the
            // exception below is thrown.
            Registers = collection.GetReadRegisters(true).ToArray();
            if (coder.HasRegistersWithErrors) throw new AtException(AtErrorCodes.RegisterHasError, coder.RegistersWithErrors[0].Error);
        }

        protected override byte[] OnEncode()
        {
            RegisterCoderWithLength coder = new RegisterCoderWithLength(true);
            // One byte for the status plus the coder's length; with null Registers the buffer is
            // that single byte.
            byte[] result = new byte[1 + ((Registers != null) ? coder.GetEncodedDataLength(Registers) : 0)];
            result[0] = (byte)StatusCode;
            coder.Encode(Registers, result, 1);
            if (coder.HasRegistersWithErrors) throw new AtException(AtErrorCodes.RegisterHasError, coder.RegistersWithErrors[0].Error);

            return result;
        }
    }
}
