/*
 * APT_GSM_UT_1 request that reuses the AT_ELVEFEN_GSM_01 read-next-sample-buffer command under
 * command code 37.
 */
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Requests;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests
{
    public class ConfirmSampleBufferRead : CmdReadNextSampleBuffer
    {
        public override byte Code => 37;

        public ConfirmSampleBufferRead ()
        {
        }
    }
}
