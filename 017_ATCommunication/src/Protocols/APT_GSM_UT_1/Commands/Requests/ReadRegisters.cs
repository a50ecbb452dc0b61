/*
 * Reuses the register-read request of the AT_ELVEFEN_GSM_01 protocol unchanged, but sends it under
 * this protocol's ReadRegisters command code.
 */
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Requests;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests
{
    public class ReadRegisters : CmdReadRegs
    {
        public override byte Code
        {
            get { return CommandCodes.ReadRegisters; }
        }

        public ReadRegisters(byte[] registersCodes) 
            : base(registersCodes)
        {
        }

        public ReadRegisters()
        {
        }
    }
}
