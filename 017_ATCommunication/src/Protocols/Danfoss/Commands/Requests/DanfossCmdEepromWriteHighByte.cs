using AT.Communication.Protocols.Danfoss.Data;

namespace AT.Communication.Protocols.Danfoss.Commands.Requests
{
    /// <summary>
    /// Komenda danfossa - zapisuje górna połowę danej do standardowego EEPROMA
    /// </summary>
    public class DanfossCmdEepromWriteHighByte : DanfossRequestBase
    {
        /// <summary>
        /// The byte moves to the upper half of Data and the lower half is zero. For example, 0xAB
        /// becomes 0xAB00.
        /// </summary>
        public DanfossCmdEepromWriteHighByte(byte address, byte highByte)
            : base(address, (ushort)(highByte << 8))
        {
        }

        /// <summary>
        /// Tworzy instancjê po przez refleksje. Wymagany w przy wykonywaniu poleceñ.
        /// </summary>
        public DanfossCmdEepromWriteHighByte()
        {
            
        }

        public override CommandCodes Code
        {
            get { return CommandCodes.DanfossCmdEepromWriteHighByte; }
        }
    }
}
