using AT.Communication.Protocols.Danfoss.Data;

namespace AT.Communication.Protocols.Danfoss.Commands.Requests
{
    /// <summary>
    /// Komenda danfossa - odczyt danej ze standardowego EEPROM
    /// </summary>
    public class DanfossCmdEepromRead16Bit : DanfossRequestBase
    {
        /// <summary>
        /// Data is fixed at zero, so a read request carries only its address.
        /// </summary>
        public DanfossCmdEepromRead16Bit(byte address)
            : base(address, 0)
        {
        }


        /// <summary>
        /// Tworzy instancjê po przez refleksje. Wymagany w przy wykonywaniu poleceñ.
        /// </summary>
        public DanfossCmdEepromRead16Bit()
        {
            
        }

        /// <summary>
        /// Frame.DecodeRequestData relies on this code matching the case that creates this type.
        /// </summary>
        public override CommandCodes Code
        {
            get { return CommandCodes.DanfossCmdEepromRead16Bit; }
        }
    }
}
