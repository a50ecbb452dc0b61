using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Requests;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests
{
    /// <summary>
    /// Reuses the CmdReadRegs request layout (one byte per register code) under command code 34.
    /// </summary>
    public class ReadRegisters : CmdReadRegs
    {
        public override byte Code => 34;

        /// <param name="registersCodes">Encoded registers codes. One byte per register.</param>
        public ReadRegisters (byte[] registersCodes)
            : base(registersCodes)
        { }

        /// <summary>For response decoding</summary>
        public ReadRegisters () { }
    }
}
