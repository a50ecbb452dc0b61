/*
 * Response type bound to CommandCodes.DanfossCmdRamWrite16Bit. DanfossAnswerBase does all byte
 * encoding and decoding, and Frame picks this class by that code.
 */
using AT.Communication.Protocols.Danfoss.Data;

namespace AT.Communication.Protocols.Danfoss.Commands.Answers
{
    /// <summary>
    /// Komenda danfossa - zapisuje daną do RAMu
    /// </summary>
    public class DanfossCmdRamWrite16Bit : DanfossAnswerBase
    {
        /// <summary>
        /// Data starts at 0 until Decode fills the status and Data from the received frame.
        /// </summary>
        public DanfossCmdRamWrite16Bit(StatusCodes status)
            : base(status)
        {
        }

        public DanfossCmdRamWrite16Bit(StatusCodes status, short data)
            : base(status, data)
        {
        }

        public override CommandCodes Code
        {
            get { return CommandCodes.DanfossCmdRamWrite16Bit; }
        }
    }
}
