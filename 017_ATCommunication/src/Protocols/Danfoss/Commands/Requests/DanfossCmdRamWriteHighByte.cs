using AT.Communication.Protocols.Danfoss.Data;

namespace AT.Communication.Protocols.Danfoss.Commands.Requests
{
    /// <summary>
    /// Komenda danfossa - zapisuje górna połowę danej do RAMu
    /// </summary>
    public class DanfossCmdRamWriteHighByte : DanfossRequestBase
    {
        /// <summary>
        /// The byte moves to the upper half of Data and the lower half is zero. For example, 0xAB
        /// becomes 0xAB00.
        /// </summary>
        public DanfossCmdRamWriteHighByte(byte address, byte highByte)
            : base(address, (ushort)(highByte << 8))
        {
        }

        /// <summary>
        /// Tworzy instancjê po przez refleksje. Wymagany w przy wykonywaniu poleceñ.
        /// </summary>
        public DanfossCmdRamWriteHighByte()
        {
        }

        public override CommandCodes Code
        {
            get { return CommandCodes.DanfossCmdRamWriteHighByte; }
        }
    }
}
