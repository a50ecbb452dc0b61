/*
 * Reuses the AT_ELVEFEN_GSM_01 read-next-sample-buffer answer under code 0x25, and Frame creates
 * it for confirmation responses.
 */
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Answers;



namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Responses
{

    public class ConfirmSampleBufferRead : CmdReadNextSampleBuffer
    {
        public override byte Code { get { return CommandCodes.ConfirmSampleBufferRead; } }



        public ConfirmSampleBufferRead()
        {
        }
    }
}
