/*
 * Response type bound to CommandCodes.DanfossCmdRamWriteLowByte. DanfossAnswerBase encodes and
 * decodes it, and Frame picks this class by that code.
 */
using AT.Communication.Protocols.Danfoss.Data;

namespace AT.Communication.Protocols.Danfoss.Commands.Answers
{
    /// <summary>
    /// Komenda danfossa - zapisuje dolną połowę danej do RAMu
    /// </summary>
    public class DanfossCmdRamWriteLowByte : DanfossAnswerBase
    {
        public DanfossCmdRamWriteLowByte(StatusCodes status)
            : base(status)
        {
        }

        /// <summary>
        /// The byte widens to short with a zero upper half, e.g. 0x34 gives 0x0034.
        /// </summary>
        public DanfossCmdRamWriteLowByte(StatusCodes status, byte data)
            : base(status, data)
        {
        }

        public override CommandCodes Code
        {
            get { return CommandCodes.DanfossCmdRamWriteLowByte; }
        }
    }
}
