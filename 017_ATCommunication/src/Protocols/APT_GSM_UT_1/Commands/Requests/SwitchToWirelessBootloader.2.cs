/*
 * APT_GSM_UT_1 request that reuses the AT_ELVEFEN_GSM_01 wireless-bootloader switch command under
 * command code 42.
 */
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Requests;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests
{
    public class SwitchToWirelessBootloader : CmdSwitchToWirelessBootloader
    {
        public override byte Code => 42;

        public SwitchToWirelessBootloader ()
        {
        }
    }
}
