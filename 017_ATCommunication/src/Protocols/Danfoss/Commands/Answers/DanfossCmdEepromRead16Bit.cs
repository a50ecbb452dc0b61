/*
 * Response type bound to CommandCodes.DanfossCmdEepromRead16Bit. DanfossAnswerBase does all byte
 * encoding and decoding, and Frame picks this class by that code when it decodes a response.
 */
using AT.Communication.Protocols.Danfoss.Data;

namespace AT.Communication.Protocols.Danfoss.Commands.Answers
{
    /// <summary>
    /// Komenda danfossa - odczyt danej ze standardowego EEPROM
    /// </summary>
    public class DanfossCmdEepromRead16Bit : DanfossAnswerBase
    {
        /// <summary>
        /// Data starts at 0. Frame builds answers this way, then Decode overwrites the status and
        /// Data from the received bytes.
        /// </summary>
        public DanfossCmdEepromRead16Bit(StatusCodes status)
            : base(status)
        {
        }

        public DanfossCmdEepromRead16Bit(StatusCodes status, short data)
            : base(status, data)
        {
        }

        public override CommandCodes Code
        {
            get { return CommandCodes.DanfossCmdEepromRead16Bit; }
        }
    }
}
