using AT.Communication.Protocols.Danfoss.Data;

namespace AT.Communication.Protocols.Danfoss.Commands.Requests
{
    /// <summary>
    /// Komenda danfossa - zapisuje daną do standardowego EEPROM'a
    /// </summary>
    public class DanfossCmdEepromWrite16Bit : DanfossRequestBase
    {
        /// <summary>
        /// The full 16-bit value is written at the given address and goes in bytes [2..3] of the
        /// frame.
        /// </summary>
        public DanfossCmdEepromWrite16Bit(byte address, ushort dataToWrite)
            : base(address, dataToWrite)
        {
        }

        /// <summary>
        /// Tworzy instancjê po przez refleksje. Wymagany w przy wykonywaniu poleceñ.
        /// </summary>
        public DanfossCmdEepromWrite16Bit()
        {
            
        }

        public override CommandCodes Code
        {
            get { return CommandCodes.DanfossCmdEepromWrite16Bit; }
        }
    }
}
