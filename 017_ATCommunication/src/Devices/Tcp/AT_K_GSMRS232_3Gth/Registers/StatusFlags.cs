using AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers;

namespace AT.Communication.Devices.Tcp.AT_K_GSMRS232_3Gth.Registers
{
    /// <summary>
    /// Status register 0x06 of this terminal; reuses the RegisterErrors decoding but is always two
    /// bytes long in the frame.
    /// </summary>
    public class StatusFlags : RegisterErrors
    {
        /// <summary>
        /// Pobiera liczbę bajtów, jaką rejestr zajmuje w ramce.
        /// </summary>
        public override byte Length
        {
            // Two bytes per frame here, whatever length the base class would report.
            get { return 0x2; }
        }

        /// <summary>
        /// Pobiera numer rejestru identyfikujący jednoznacznie rejestr z danej grupy rejestrów.
        /// Zakres numerów dla danej grupy rejestrów jest od 0x00 do 0xFF.
        /// </summary>
        public override byte Number
        {
            get { return 0x06; }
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
