using AT.Communication.Protocols.Danfoss.Data;

namespace AT.Communication.Protocols.Danfoss.Commands.Requests
{
    /// <summary>
    /// Komenda danfossa - zapisuje dolną połowę danej do standardowego EEPROM'a
    /// </summary>
    public class DanfossCmdEepromWriteLowByte : DanfossRequestBase
    {
        /// <summary>
        /// The byte becomes the lower half of Data and the upper half is zero. For example, 0xAB
        /// becomes 0x00AB.
        /// </summary>
        public DanfossCmdEepromWriteLowByte(byte address, byte lowByte)
            : base(address, lowByte)
        {
        }

        /// <summary>
        /// Tworzy instancjê po przez refleksje. Wymagany w przy wykonywaniu poleceñ.
        /// </summary>
        public DanfossCmdEepromWriteLowByte()
        {
            
        }

        public override CommandCodes Code
        {
            get { return CommandCodes.DanfossCmdEepromWriteLowByte; }
        }
    }
}
