/*
 * Response to the sample-buffer read. It reuses CmdReadSampleBuffer from the other protocol and
 * only swaps in this protocol's command code.
 */
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Answers;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Responses
{
    /// <summary>
    /// Чтение буфера выборок.
    /// </summary>
    public class ReadSampleBuffer:CmdReadSampleBuffer
    {
        /// <summary>
        /// Код команды.
        /// </summary>
        public override byte Code
        {
            // Frame matches this value after clearing the 0x80 response bit.
            get { return CommandCodes.ReadSampleBuffer; }
        }
    }
}
