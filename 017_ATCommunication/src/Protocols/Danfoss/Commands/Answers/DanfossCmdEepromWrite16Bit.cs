/*
 * Response type bound to CommandCodes.DanfossCmdEepromWrite16Bit. DanfossAnswerBase does all byte
 * encoding and decoding, and Frame picks this class by that code when it decodes a response.
 */
using AT.Communication.Protocols.Danfoss.Data;

namespace AT.Communication.Protocols.Danfoss.Commands.Answers
{
    /// <summary>
    /// Komenda danfossa - zapisuje daną do standardowego EEPROM'a
    /// </summary>
    public class DanfossCmdEepromWrite16Bit : DanfossAnswerBase
    {
        /// <summary>
        /// Data starts at 0. Frame builds answers this way, then Decode fills the status and Data
        /// from the received bytes.
        /// </summary>
        public DanfossCmdEepromWrite16Bit(StatusCodes status)
            : base(status)
        {
        }

        public DanfossCmdEepromWrite16Bit(StatusCodes status, short data)
            : base(status, data)
        {
        }

        public override CommandCodes Code
        {
            get { return CommandCodes.DanfossCmdEepromWrite16Bit; }
        }
    }
}
