using AT.Communication.Protocols.Danfoss.Data;

namespace AT.Communication.Protocols.Danfoss.Commands.Requests
{
    /// <summary>
    /// Komenda danfossa - zapisuje daną do RAMu
    /// </summary>
    public class DanfossCmdRamWrite16Bit : DanfossRequestBase
    {
        /// <summary>
        /// The full 16-bit value is written at the given address and goes in bytes [2..3] of the
        /// frame.
        /// </summary>
        public DanfossCmdRamWrite16Bit(byte address, ushort data)
            : base(address, data)
        {
        }

        /// <summary>
        /// Tworzy instancjê po przez refleksje. Wymagany w przy wykonywaniu poleceñ.
        /// </summary>
        public DanfossCmdRamWrite16Bit()
        {
        }

        public override CommandCodes Code
        {
            get { return CommandCodes.DanfossCmdRamWrite16Bit; }
        }
    }
}
