using System;

namespace AT.Communication.Protocols.CerisDongle.Data
{
    /// <summary>
    /// Radio settings of the dongle, read from and written to a 36-byte block by
    /// ReadDongleConfiguration.
    /// </summary>
    public class Configuration
    {
        #region Private Fields

        private DataEncoding _dataEncoding;

        private RfDataEncoding _rfDataEncoding;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Moc wyjściowa nadajnika. Zakres od 2dBm do
        /// 20dBm w połączeniu do PA_BOOST a przy rfo w
        /// zakresie -4dBm do 15dBm  z krokiem 1dbm przy 7
        /// oraz z krokiem 1,17dBm przy awaryjnym ustawieniu
        /// wartości 15 (org. 0x0f)
        /// </summary>
        public Byte Power { get; set; }

        /// <summary>
        /// The lo ra fsk
        /// </summary>
        public Modulation LoRaFsk { get; set; }

        /// <summary>
        /// Bit 5-6 kodowania danych od 0 do 2
        /// </summary>
        public DataEncoding DataEncoding
        {
            get { return _dataEncoding; }
            // Only bits 5 and 6 are kept; other bits are dropped silently.
            set { _dataEncoding = value & (DataEncoding)0x60; }
        }

        /// <summary>
        /// The pa boost rfo
        /// </summary>
        public PaBoostRfo PaBoostRfo { get; set; }

        /// <summary>
        /// Bit 0-2 kodowania danych RF od 0 do 3
        /// </summary>
        public RfDataEncoding RfDataEncoding
        {
            get { return _rfDataEncoding; }
            // Only bits 0 to 2 are kept, while ReadDongleConfiguration masks with 0x0F, so bit 3
            // is always lost.
            set { _rfDataEncoding = value & (RfDataEncoding)0x07; }
        }

        /// <summary>
        /// W przypadku używania łącza danych w dtm stacja jak i donglle
        /// powinny mieć definiowany adres sieci. Adres sieci jest
        /// definiowany w steacji w tablicy retransmisji .fil
        /// </summary>
        public byte NetworkAddress { get; set; }

        /// <summary>
        /// Bit Rate Bit/s
        /// </summary>
        public UInt32 BitRate { get; set; }

        /// <summary>
        /// Frequency Mhz
        /// </summary>
        public Decimal Frequency { get; set; }

        /// <summary>
        /// The private key
        /// </summary>
        public ushort PrivateKey { get; set; }

        /// <summary>
        /// Gets the firmware.
        /// </summary>
        /// <value>
        /// The firmware.
        /// </value>
        public string Firmware { get; internal set; }

        #endregion Public Properties
    }
}
