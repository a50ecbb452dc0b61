/*
 * Encodes and decodes a manufacturer-specific command that resets events, with one byte per event.
 * The frame holds the CI field and access number, the address, two BeforStopCode marker bytes at
 * 10 and 11, the event bytes from 12, and AfterStopCode padding to the aligned length. After
 * decryption, VerifyDecryption checks the two markers and OnDecodeDecryptedData rebuilds the
 * entries.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Commands.Bases;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using Apt.Utils.Conversion;
using AT.Prototypes;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Commands
{
    public class ResetEvents : CommandBase
	{
        /// <summary>
        /// The full constructor replaces this list with the caller's list. The two-argument
        /// constructor keeps the empty list, and decoding appends to it, so decoding the same
        /// object twice gives each entry twice.
        /// </summary>
        public IList<ResetEventEntry> EventsSettings { get; } = new List<ResetEventEntry>();

		public ResetEvents(CryptoEngineBase cryptoEngine, byte[] cryptographicKey, Address address, byte acc, IList<ResetEventEntry> eventsSettings) : base(cryptoEngine, cryptographicKey, address, acc, Wmbus.Data.CiFieldTypes.ManufacturerSpecyfic_0xB2)
		{
			if (address == null)
			{
				throw new ArgumentNullException("address");
			}

			if (eventsSettings == null)
			{
				throw new ArgumentNullException("eventsSettings");
			}

		    EventsSettings = eventsSettings;
		}

	    public ResetEvents(CryptoEngineBase cryptoEngine, byte[] cryptoGraphicKey) : base(cryptoEngine, cryptoGraphicKey, Wmbus.Data.CiFieldTypes.ManufacturerSpecyfic_0xB2)
	    {
	    }

		#region Protected methods

		protected override void OnDecodeDecryptedData(byte[] encodedData)
		{
            int i = 12;
            byte b;
            while (i < encodedData.Length && (b = encodedData[i]) != (byte)ControlByteValues.AfterStopCode)
            {
                // Each byte holds the event id in its low six bits, the reset-flags request in bit
                // 7 and the reset-counters request in bit 6. For example, 0x85 decodes to id 5
                // with ResetFlags set and ResetCounters clear.
                EventsSettings.Add(new ResetEventEntry((ResetEventsCodes)(b & 0x3F), (b & 0x80) != 0, (b & 0x40) != 0));
                i++;
            }
        }

		protected override byte[] OnEncodeWithoutEncryption()
		{
            // The two marker bytes plus one byte per entry are aligned by GetAlignedLength with 16
            // as the block size. The CI byte, the access byte and the address come on top of that
            // length.
            var length = GetAlignedLength(2 + EventsSettings.Count, 16);

            var result = new byte[2 + Address.EncodedDataLength + length];

            result[0] = (byte)CiField;
            result[1] = Acc;
            Address.Encode();

            if (Address.HasError)
            {
                throw Address.Exception;
            }

            Array.Copy(Address.EncodedData, 0, result, 2, Address.EncodedDataLength);

            // The marker offsets 10 and 11, and the entries at 12, assume an eight-byte encoded
            // address.
            result[10] = (byte)ControlByteValues.BeforStopCode;
            result[11] = (byte)ControlByteValues.BeforStopCode;

			for (int i = 0; i < EventsSettings.Count; i++)
			{
			    var entry = EventsSettings[i];

			    result[i + 12] = (byte)((byte) entry.Id | (entry.ResetFlags ? 0x80 : 0) | (entry.ResetCounters ? 0x40 : 0));
			}

            // Every byte after the last entry, up to the end of the buffer, becomes AfterStopCode,
            // which is also where decoding stops.
            result.Fill(EventsSettings.Count + 12, result.Length - EventsSettings.Count - 12, (byte)ControlByteValues.AfterStopCode);

            return result;
        }

		protected override void VerifyDecryption(byte[] decryptedData)
		{
			// Only the two marker bytes are checked. A wrong key decrypts them to other values,
			// and that is reported as an invalid encryption key.
			if (decryptedData[10] != (byte)ControlByteValues.BeforStopCode || decryptedData[11] != (byte)ControlByteValues.BeforStopCode)
			{
                throw ExceptionFactory.CreateInvalidEncryptionKeyException();
            }
		}

		#endregion

	}
}
