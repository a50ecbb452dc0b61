/*
 * Decodes a read-registers response into register objects and keeps the raw payload for
 * re-encoding. RegisterCoderWithLength parses the payload into a fresh register collection, and
 * the registers that collection reports as read become Registers.
 */
using System.Linq;

using AT.Communication.Devices.Tcp.APT_GSM_UT_1;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using RegistersCollection = AT.Communication.Devices.Tcp.APT_GSM_UT_1.RegistersCollection;



namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Responses
{
    public class ReadRegisters : CommandsData.CommandDataResponse<byte, byte>
    {

        #region Public properties

        public byte[] RegistersData { get; private set; }
        public IRegister[] Registers { get; private set; }

        public override byte Code
        {
            get { return CommandCodes.ReadRegisters; }
        }



        #endregion
        #region Protected methods

        protected override void OnDecode(byte[] encodedData)
        {
            // The raw bytes are saved first, so OnEncode returns this array rather than
            // re-encoding Registers.
            RegistersData = encodedData;
            var allRegisters = new RegistersCollection();

            var registersCoder = new RegisterCoderWithLength(false);
            registersCoder.Decode(allRegisters, encodedData);
            // Registers is assigned before the error check, so it stays populated even when the
            // exception below is thrown.
            Registers = allRegisters.GetReadRegisters(true).ToArray();

            if (registersCoder.HasRegistersWithErrors)
            {
                // Only the error of the first failing register is reported, wrapped under
                // RegisterHasError.
                throw new AtException(AtErrorCodes.RegisterHasError, registersCoder.RegistersWithErrors[0].Error);
            }
        }



        protected override byte[] OnEncode()
        {
            return RegistersData;
        }


        #endregion
    }
}
