/*
 * Request that writes registers. Its payload is either supplied as raw bytes or built from
 * register objects by a length-prefixed register coder.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests
{
    public class WriteRegisters : CommandDataRequest<byte>
    {
        private readonly ICollection<IRegister> _registers;

        public override byte Code
        {
            get { return CommandCodes.WriteRegisters; }
        }

        public IEnumerable<IRegister> Registers
        { 
            get { return _registers; }
        }

        public byte[] RegistersData { get; private set; }

        public WriteRegisters(ICollection<IRegister> registers)
        {
            if (registers == null) throw new ArgumentNullException("registers");

            _registers = registers;
        }

        /// <summary>
        /// Raw-data instances leave Registers null, so encoding depends entirely on this array
        /// being non-empty.
        /// </summary>
        public WriteRegisters(byte[] registersData)
        {
            RegistersData = registersData;
        }

        protected override byte[] OnEncode()
        {
            // Raw bytes take priority and are sent unchanged.
            if (RegistersData != null && RegistersData.Length > 0)
                return RegistersData;

            var coder = new RegisterCoderWithLength(true);

            var data = coder.Encode(_registers);

            // The whole request fails if any register could not be encoded, instead of sending
            // partial data.
            if (coder.HasRegistersWithErrors)
                throw new Exception("Register encode exception");

            // Caching the result means later encodes return these bytes without running the coder
            // again.
            RegistersData = data;

            return data;
        }
    }
}
