/*
 * Register-read response, taken unchanged from the AT_ELVEFEN_GSM_01 protocol into this namespace.
 */
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Responses;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Responses
{
    public class ReadRegisters : CmdReadRegs
    {
    }
}
