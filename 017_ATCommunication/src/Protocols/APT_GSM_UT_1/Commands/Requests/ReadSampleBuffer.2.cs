/*
 * APT_GSM_UT_1 request that reuses the AT_ELVEFEN_GSM_01 sample-buffer read command under command
 * code 36.
 */
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Requests;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests
{
    public class ReadSampleBuffer : CmdReadSampleBuffer
    {
        public override byte Code => 36;

        public ReadSampleBuffer ()
        {
        }
    }
}
