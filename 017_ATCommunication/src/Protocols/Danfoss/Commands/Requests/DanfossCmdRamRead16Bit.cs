using AT.Communication.Protocols.Danfoss.Data;

namespace AT.Communication.Protocols.Danfoss.Commands.Requests
{
    /// <summary>
    /// Komenda danfossa - odczyt danej z RAMu
    /// </summary>
    public class DanfossCmdRamRead16Bit : DanfossRequestBase
    {
        /// <summary>
        /// Data is fixed at zero, so a read request carries only its address.
        /// </summary>
        public DanfossCmdRamRead16Bit(byte address)
            : base(address, 0)
        {
            
        }

        /// <summary>
        /// Tworzy instancjê po przez refleksje. Wymagany w przy wykonywaniu poleceñ.
        /// </summary>
        public DanfossCmdRamRead16Bit()
        {
        }

        public override CommandCodes Code
        {
            get { return CommandCodes.DanfossCmdRamRead16Bit; }
        }
    }
}
