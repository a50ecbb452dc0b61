/*
 * Response type bound to CommandCodes.DanfossCmdEepromWriteLowByte. DanfossAnswerBase encodes and
 * decodes it, and Frame picks this class by that code.
 */
using AT.Communication.Protocols.Danfoss.Data;

namespace AT.Communication.Protocols.Danfoss.Commands.Answers
{
    /// <summary>
    /// Komenda danfossa - zapisuje dolną połowę danej do standardowego EEPROM'a
    /// </summary>
    public class DanfossCmdEepromWriteLowByte : DanfossAnswerBase
    {
        public DanfossCmdEepromWriteLowByte(StatusCodes status)
            : base(status)
        {
        }

        /// <summary>
        /// The byte widens to short with a zero upper half, e.g. 0x34 gives 0x0034.
        /// </summary>
        public DanfossCmdEepromWriteLowByte(StatusCodes status, byte data)
            : base(status, data)
        {
        }

        public override CommandCodes Code
        {
            get { return CommandCodes.DanfossCmdEepromWriteLowByte; }
        }
    }
}
