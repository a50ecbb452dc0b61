/*
 * Response type bound to CommandCodes.DanfossCmdRamRead16Bit. DanfossAnswerBase does all byte
 * encoding and decoding, and Frame picks this class by that code.
 */
using AT.Communication.Protocols.Danfoss.Data;

namespace AT.Communication.Protocols.Danfoss.Commands.Answers
{
    /// <summary>
    /// Komenda danfossa - odczyt danej z RAMu
    /// </summary>
    public class DanfossCmdRamRead16Bit : DanfossAnswerBase
    {
        /// <summary>
        /// Data starts at 0 until Decode fills the status and Data from the received frame.
        /// </summary>
        public DanfossCmdRamRead16Bit(StatusCodes status)
            : base(status)
        {
        }

        public DanfossCmdRamRead16Bit(StatusCodes status, short data)
            : base(status, data)
        {
        }

        public override CommandCodes Code
        {
            get { return CommandCodes.DanfossCmdRamRead16Bit; }
        }
    }
}
