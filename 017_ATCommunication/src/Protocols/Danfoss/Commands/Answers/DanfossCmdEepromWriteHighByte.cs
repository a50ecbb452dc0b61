/*
 * Response type bound to CommandCodes.DanfossCmdEepromWriteHighByte. DanfossAnswerBase encodes and
 * decodes it, and Frame picks this class by that code.
 */
using AT.Communication.Protocols.Danfoss.Data;

namespace AT.Communication.Protocols.Danfoss.Commands.Answers
{
    /// <summary>
    /// Komenda danfossa - zapisuje górna połowę danej do standardowego EEPROMA
    /// </summary>
    public class DanfossCmdEepromWriteHighByte : DanfossAnswerBase
    {
        public DanfossCmdEepromWriteHighByte(StatusCodes status)
            : base(status)
        {
        }

        /// <summary>
        /// The byte is shifted into the upper half of Data and the lower half stays zero, e.g. 0x12
        /// gives 0x1200.
        /// </summary>
        public DanfossCmdEepromWriteHighByte(StatusCodes status, byte data)
            : base(status, (short)(data << 8))
        {
        }

        public override CommandCodes Code
        {
            get { return CommandCodes.DanfossCmdEepromWriteHighByte; }
        }
    }
}
