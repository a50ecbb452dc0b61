/*
 * Converts between a Configuration object and the dongle's 36-byte configuration payload, which
 * travels XTEA-encrypted under the code "RD". Decoding decrypts the bytes and unpacks each field,
 * and encoding packs the fields and returns them encrypted. Both directions keep the plaintext in
 * _dataWithoutEncryption, so DataWithoutEncryption shows decrypted bytes while the data given to
 * Decode or returned by OnEncode is encrypted.
 */
using AT.Communication.Protocols.CerisDongle.Data;
using Apt.Utils.Conversion;
using System;
using System.Text;

namespace AT.Communication.Protocols.CerisDongle.Commands.Responses
{
    /// <summary>
    /// 2.10. RECEIVED INFORMATION ABOUT DONGLE CONFIGURATON
    /// </summary>
    public class ReadDongleConfiguration : ResponseBase
    {
        #region Private Fields

        private byte[] _dataWithoutEncryption;

        #endregion Private Fields

        #region Public Constructors

        public ReadDongleConfiguration()
        {
        }

        public ReadDongleConfiguration(byte[] encodedData)
        {
            Decode(encodedData);
        }

        public ReadDongleConfiguration(Configuration configuration)
        {
            Configuration = configuration;
            // Encodes at once, so the encrypted payload exists before a Frame wraps this object.
            Encode();
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Gets the configuration.
        /// </summary>
        /// <value>
        /// The configuration.
        /// </value>
        public Configuration Configuration { get; internal set; }

        public override string Command
        {
            get { return "RD"; }
        }

        public override byte[] DataWithoutEncryption
        {
            get { return _dataWithoutEncryption; }
        }

        #endregion Public Properties

        #region Protected Methods

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException("encodedData");
            if (encodedData.Length < 36) throw new ArgumentOutOfRangeException("encodedData");

            // Decrypt rewrites its argument in place, so it is given ArrayExtension.Clone's
            // result. Only whole 8-byte blocks are decrypted, so of 36 bytes the first 32 change
            // and bytes 32-35 pass through as received.
            encodedData = Encryption.Decrypt(ArrayExtension.Clone(encodedData));

            if (Configuration == null) Configuration = new Configuration();
            Configuration.Power = encodedData[0];
            // Byte 1 packs four fields: bit 7 is modulation, bits 5-6 data encoding, bit 4 PA
            // boost/RFO and bits 0-3 RF data encoding. Each mask keeps its bits in place,
            // unshifted.
            Configuration.LoRaFsk = (Modulation)(encodedData[1] & 0x80);
            Configuration.DataEncoding = (DataEncoding)(encodedData[1] & 0x60);
            Configuration.PaBoostRfo = (PaBoostRfo)(encodedData[1] & 0x10);
            Configuration.RfDataEncoding = (RfDataEncoding)(encodedData[1] & 0x0F);
            Configuration.NetworkAddress = encodedData[2];
            Configuration.BitRate = BitConverterExtension.ToUInt32(encodedData, 3, false);
            // Bytes 7-10 hold the frequency scaled by one million, so a stored 868950000 becomes
            // 868.95.
            Configuration.Frequency = (decimal)BitConverterExtension.ToUInt32(encodedData, 7, false) / (decimal)1000000;
            Configuration.PrivateKey = BitConverterExtension.ToUInt16(encodedData, 11, false);
            // All 23 trailing bytes are read, so zero padding ends up as NUL characters at the end
            // of Firmware.
            Configuration.Firmware = System.Text.Encoding.UTF8.GetString(encodedData, 13, 23);
            _dataWithoutEncryption = encodedData;
        }

        protected override byte[] OnEncode()
        {
            // A null Firmware is written as empty text.
            if (Configuration == null) throw new InvalidOperationException(string.Format("{0} is null.", "Configuration"));
            var firmware = Configuration.Firmware ?? string.Empty;

            var encodedData = new byte[36];
            encodedData[0] = Configuration.Power;
            encodedData[1] = (byte)(((byte)Configuration.LoRaFsk & 0x80) | ((byte)Configuration.DataEncoding & 0x60) | ((byte)Configuration.PaBoostRfo & 0x10) | ((byte)Configuration.RfDataEncoding & 0x0F));
            encodedData[2] = Configuration.NetworkAddress;
            BitConverterExtension.GetBytes(Configuration.BitRate, false, encodedData, 3);
            // Multiplying back and casting to UInt32 drops any fraction, so 868.95 gives
            // 868950000.
            BitConverterExtension.GetBytes((UInt32)(Configuration.Frequency * 1000000), false, encodedData, 7);
            BitConverterExtension.GetBytes(Configuration.PrivateKey, false, encodedData, 11);
            // At most 23 characters are written, and shorter text leaves the rest of bytes 13-35
            // as zero.
            Encoding.UTF8.GetBytes(firmware, 0, Math.Min(23, firmware.Length), encodedData, 13);
            _dataWithoutEncryption = encodedData;
            return Encryption.Encrypt(ArrayExtension.Clone(encodedData));
        }

        #endregion Protected Methods
    }
}
