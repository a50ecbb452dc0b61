/*
 * Reuses the AT_ELVEFEN_GSM_01 wireless-bootloader answer, changing only the reported code to
 * 0x2A, which Frame matches.
 */
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Answers;



namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Responses
{
    public class SwitchToWirelessBootloader : CmdSwitchToWirelessBootloader
    {
        public override byte Code { get { return CommandCodes.SwitchToWirelessBootloader; } }



        public SwitchToWirelessBootloader()
        {
        }
    }
}
