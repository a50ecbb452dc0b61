/*
 * Reuses the AT_ELVEFEN_GSM_01 bootloader-switch request under this protocol's command code.
 */
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Requests;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests
{
    public class SwitchToWirelessBootloader : CmdSwitchToWirelessBootloader
    {
        public override byte Code
        {
            get { return CommandCodes.SwitchToWirelessBootloader; }
        }
    }
}
