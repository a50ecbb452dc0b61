/*
 * Dongle configuration carried as a 48-byte block that passes through Encryption. Decoding
 * decrypts the block and unpacks power, four packed mode fields, network address, bit rate,
 * frequency, PrivateKey and firmware text into Configuration. Configuration is created if it is
 * missing. Encoding packs the same layout and encrypts it. Both paths store the plain block in
 * DataWithoutEncryption, so it reflects whichever ran last.
 */
using AT.Communication.Protocols.CerisDongle;
using System;
using AT.Communication.Protocols.CerisDongle.Data;
using global::AT.Communication.Protocols.CerisDongle.Commands.Responses;
using System.Text;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.CerisBtUsb.Commands.Responses
{
    public class ReadDongleConfiguration : global::AT.Communication.Protocols.CerisDongle.Commands.Responses.ReadDongleConfiguration
    {
        /// <summary>
        /// Plain block from the last decode or encode; it is null until one of them has run.
        /// </summary>
        private byte[] _dataWithoutEncryption;

        public ReadDongleConfiguration()
        {
        }

        public ReadDongleConfiguration(byte[] encodedData)
            : base(encodedData)
        {
        }

        public ReadDongleConfiguration(Configuration configuration)
            : base(configuration)
        {
        }

        public override byte[] DataWithoutEncryption
        {
            get
            {
                return _dataWithoutEncryption;
            }
        }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) {
                throw new ArgumentNullException("encodedData");
            }
            // The layout below reads up to index 47 of the decrypted block.
            if (encodedData.Length < 48) {
                throw new ArgumentOutOfRangeException("encodedData");
            }
            var data = Encryption.Decrypt(ArrayExtension.Clone(encodedData));
            if (this.Configuration == null) {
                this.Configuration = new Configuration();
            }
            this.Configuration.Power = data[0];
            // Byte 1 packs four fields by mask: bit 7, bits 5–6, bit 4 and bits 0–3. Masked values
            // keep their bit positions, so 0xB3 gives 0x80, 0x20, 0x10 and 0x03.
            this.Configuration.LoRaFsk = (Modulation)(byte)(data[1] & 128);
            this.Configuration.DataEncoding = (DataEncoding)(byte)(data[1] & 96);
            this.Configuration.PaBoostRfo = (PaBoostRfo)(byte)(data[1] & 16);
            this.Configuration.RfDataEncoding = (RfDataEncoding)(byte)(data[1] & 15);
            this.Configuration.NetworkAddress = data[2];
            // Bytes 3–6 hold the bit rate, read with the same false flag as the other multi-byte
            // fields.
            this.Configuration.BitRate = BitConverterExtension.ToUInt32(data, 3, false);
            // Bytes 7–10 hold an integer divided by 1,000,000 in decimal, so 868000000 becomes 868
            // and 868300000 becomes 868.3.
            this.Configuration.Frequency = (decimal)BitConverterExtension.ToUInt32(data, 7, false) / 1000000;
            // Bytes 11–12 hold PrivateKey as an unsigned 16-bit value.
            this.Configuration.PrivateKey = BitConverterExtension.ToUInt16(data, 11, false);
            // Firmware text fills bytes 13–47 (35 bytes); trailing '\0' padding is trimmed off.
            this.Configuration.Firmware = Encoding.UTF8.GetString(data, 13, 35).TrimEnd('\0');
            _dataWithoutEncryption = data;
        }

        protected override byte[] OnEncode()
        {
            if (this.Configuration == null) {
                throw new InvalidOperationException(String.Format("{0} is null.", "Configuration"));
            }
            // The new block starts zeroed, so unused firmware bytes stay 0 and decoding trims
            // them.
            var data = new byte[48];
            data[0] = this.Configuration.Power;
            // Each field is masked to its own bits before the OR, so a value outside its range
            // cannot overwrite a neighbouring field.
            data[1] = (byte)(((((byte)this.Configuration.LoRaFsk & 128) | ((byte)this.Configuration.DataEncoding & 96)) | ((byte)this.Configuration.PaBoostRfo & 16)) | ((byte)this.Configuration.RfDataEncoding & 15));
            data[2] = this.Configuration.NetworkAddress;
            this.Configuration.BitRate.GetBytes(false, data, 3);
            ((uint)(this.Configuration.Frequency * 1000000)).GetBytes(false, data, 7);
            this.Configuration.PrivateKey.GetBytes(false, data, 11);
            // Firmware is cut to 35 characters; a multi-byte UTF-8 character could still need more
            // than 35 bytes. A null Firmware is written as empty text.
            var firmware = this.Configuration.Firmware ?? string.Empty;
            Encoding.UTF8.GetBytes(firmware, 0, Math.Min(35, firmware.Length), data, 13);
            _dataWithoutEncryption = data;
            // The encrypted bytes become the encoded data; the plain block stays readable through
            // DataWithoutEncryption.
            return Encryption.Encrypt(ArrayExtension.Clone(data));
        }
    }
}
