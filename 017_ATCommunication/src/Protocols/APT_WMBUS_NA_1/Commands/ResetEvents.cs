/*
 * Encodes and decodes a reset-events request in which each event to reset takes one byte after a
 * 12-byte header of CI, ACC, address and two verification bytes. The request constructor stores
 * the caller's list as EventsSettings, while the key-only constructor keeps the empty list that
 * decoding appends to. Encoding packs each entry's code and two flags into its byte and pads the
 * rest with AesVerify. VerifyDecryption rejects a frame whose two verification bytes do not match
 * after decryption.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Commands.Bases;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.Wmbus.Data;
using Apt.Utils.Conversion;
using AT.Prototypes;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Commands
{
    /// <summary>
    /// A reset events command.
    /// Resets one or many event (or all events).
    /// </summary>
    public class ResetEvents : CommandBase
    {
        /// <summary>
        /// Events settings to reset.
        /// </summary>
        public IList<ResetEventEntry> EventsSettings { get; } = new List<ResetEventEntry>();

        /// <summary>
        /// Request constructor.
        /// </summary>
        public ResetEvents(CryptoEngineBase cryptoEngine, byte[] cryptographicKey, Address address,
            byte acc, IList<ResetEventEntry> eventsSettings)
            : base(cryptoEngine, cryptographicKey, address, acc, CiFieldTypes.ManufacturerSpecyfic_0xB2)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }
            if (eventsSettings == null)
            {
                throw new ArgumentNullException("eventsSettings");
            }

            // The list is kept by reference, not copied, so later changes by the caller show up in
            // the encoded frame.
            this.EventsSettings = eventsSettings;
        }

        public ResetEvents(CryptoEngineBase cryptoEngine, byte[] cryptoGraphicKey)
            : base(cryptoEngine, cryptoGraphicKey, CiFieldTypes.ManufacturerSpecyfic_0xB2)
        {
        }

        protected override void OnDecodeDecryptedData(byte[] encodedData)
        {
            // The second constant is compared with byte values, not used as an index: scanning
            // from offset 12 stops at the first byte equal to 47, or at the end of the data.
            const int startIndex = 12;
            const int endIndex = 47;
            for (int i = startIndex; i < encodedData.Length; i++)
            {
                var currentByte = encodedData[i];
                if(currentByte == endIndex)
                    break;

                // Bits 0 to 5 give the event code, bit 7 the reset-flags flag and bit 6 the
                // reset-counters flag. For example, 0xC3 decodes as code 3 with both flags set;
                // encoding below packs the same layout.
                this.EventsSettings.Add(new ResetEventEntry(
                    (ResetEventsCodes)(currentByte & 0x3f),
                    ((currentByte & 0x80) != 0),
                    ((currentByte & 0x40) != 0)));
            }
        }

        protected override byte[] OnEncodeWithoutEncryption()
        {
            // Two verification bytes plus one byte per entry, sized through GetAlignedLength with
            // 16.
            var dataLength = this.GetAlignedLength(1 + 1 + this.EventsSettings.Count, 16);
            var data = new byte[1 + 1 + this.Address.EncodedDataLength + dataLength];
            data[0] = (byte)this.CiField;
            data[1] = this.Acc;
            this.Address.Encode();
            if (this.Address.HasError)
            {
                throw this.Address.Exception;
            }
            Array.Copy(this.Address.EncodedData, 0, data, 2, this.Address.EncodedDataLength);
            data[10] = AesVerify;
            data[11] = AesVerify;
            for (int i = 0; i < this.EventsSettings.Count; i++)
            {
                var event1 = EventsSettings[i]; 
                data[12 + i] = (byte)(((byte)event1.Id) | (event1.ResetFlags ? 0x80 : 0) |
                                                (event1.ResetCounters ? 0x40 : 0));
            }
            // filler
            data.Fill(12 + this.EventsSettings.Count, data.Length - this.EventsSettings.Count - 12, AesVerify);
            return data;
        }

        protected override void VerifyDecryption(byte[] decryptedData)
        {
            if (decryptedData[10] != AesVerify || decryptedData[11] != AesVerify)
            {
                throw ExceptionFactory.CreateInvalidEncryptionKeyException();
            }
        }
    }
}
