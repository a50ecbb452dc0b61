using AT.Communication.Devices.Tcp.AT_K_GSMRS232_3Gth.Registers.Data;

namespace AT.Communication.Devices.Tcp.AT_K_GSMRS232_3Gth.Registers
{
    /// <summary>
    /// Read-only register 0x27 holding the current GSM location area and cell id, decoded by
    /// RegisterLacCid; encoding it is not supported.
    /// </summary>
    public class GsmLacCid : RegisterLacCid
    {
        /// <summary>
        /// Pobiera numer rejestru identyfikujący jednoznacznie rejestr z danej grupy rejestrów.
        /// Zakres numerów dla danej grupy rejestrów jest od 0x00 do 0xFF.
        /// </summary>
        public override byte Number
        {
            get { return 0x27; }
        }

        /// <summary>
        /// Pobiera informację czy wartość rejestru jest tylko do odczytu (false) czy do odczytu i zapisu (true).
        /// </summary>
        public override bool IsReadOnly
        {
            get { return true; }
        }
    }
}
