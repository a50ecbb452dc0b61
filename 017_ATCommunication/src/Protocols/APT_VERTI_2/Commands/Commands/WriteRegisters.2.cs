/*
 * Request carrying registers to write, coded by RegisterCoderWithLength across the whole payload.
 * Decoding fills a RegistersCollection and keeps GetReadRegisters(true) as an array, and encoding
 * lets the coder build the payload. Coder errors become an AtException carrying the first failing
 * register's error.
 */
using System.Collections.Generic;
using AT.Communication.Devices.Tcp.APT_VERTI_2;
using AT.Communication.Exceptions;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;

namespace AT.Communication.Protocols.APT_VERTI_2.Commands.Commands
{
    public class WriteRegisters : CommandDataRequest<CommandCodes>
    {
        #region Constructors

        public WriteRegisters()
        {
        }

        public WriteRegisters(byte[] encodedData)
        {
            Decode(encodedData);
        }

        public WriteRegisters(ICollection<IRegister> registers)
        {
            Registers = registers;
            Encode();
        }

        #endregion

        #region Properties

        public override CommandCodes Code { get { return CommandCodes.WriteRegisters; } }
        public ICollection<IRegister> Registers { get; private set; }

        #endregion

        protected override void OnDecode(byte[] encodedData)
        {
            RegistersCollection collection = new RegistersCollection();
            RegisterCoderWithLength coder = new RegisterCoderWithLength(false);
            // Decoding starts at offset 0, since this payload has no status byte.
            coder.Decode(collection, encodedData);
            // Registers is set before the error check, so it already holds the decoded registers
            // when the exception is raised.
            Registers = collection.GetReadRegisters(true).ToArray();
            if (coder.HasRegistersWithErrors) throw new AtException(AtErrorCodes.RegisterHasError, coder.RegistersWithErrors[0].Error);
        }

        protected override byte[] OnEncode()
        {
            RegisterCoderWithLength coder = new RegisterCoderWithLength(true);
            // The coder sizes and returns the payload itself.
            byte[] result = coder.Encode(Registers);
            if (coder.HasRegistersWithErrors) throw new AtException(AtErrorCodes.RegisterHasError, coder.RegistersWithErrors[0].Error);

            return result;
        }
    }
}
