/*
 * Reads retransmitter headers from wM-Bus application data and can rebuild the frame as sent
 * before retransmission. GetResult skips the leading bytes and hands the rest to SetHeaders.
 * SetHeaders recognises a header by its first byte, parses it, and calls itself on what follows
 * the header. Every header and entry goes into one RetransmitterResult kept in a field, so
 * repeated GetResult calls on one manager add to the same lists.
 */
using AT.Communication.Devices.Wmbus.Retransmitters.Data.Header;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Decoders.RetransmitterDecoder;
using AT.Conversion;
using AT.Models.Devices;
using AT.Prototypes;
using System;
using Oms = AT.Communication.Protocols.Wmbus.Oms;

namespace AT.Communication.Devices.Wmbus.Retransmitters.Data
{
    /// <summary>
    /// Menadżer danych retransmitera
    /// </summary>
    public class RetransmitterManager : IDisposable
    {
        #region Fields

        /// <summary>
        /// Created once and never reset between calls; set to null by Dispose.
        /// </summary>
        private RetransmitterResult _retransmitterResult;
        
        #endregion

        #region Constructors

        public RetransmitterManager()
        {
            _retransmitterResult = new RetransmitterResult();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only for CI 0xB6; any other application data returns null. The manufacturer data is [CI,
        /// rdLength, rdLength header bytes, original application data]. Example: 30 bytes with
        /// rdLength 10 leave bytes 12 to 29, which are joined after the frame header.
        /// </summary>
        public Protocols.Wmbus.Frame GetOrginalFrame(Protocols.Wmbus.Frame frame, CryptoEngineBase cryptoEngine = null, byte[] encryptionKey = null)
        {
            // Decodes application data only when it has not been decoded yet.
            if (frame.ApplicationData == null)
                frame.DecodeApplicationData();

            if (frame.ApplicationData is ManufacturerHeaderApplicationData)
            {
                var manData = (ManufacturerHeaderApplicationData)frame.ApplicationData;
                var headerData = frame.Header.GetEncodedData();

                if (frame.ApplicationData.CiField == CiFieldTypes.ManufacturerSpecyfic_0xB6)
                {
                    var rdLength = manData.ManufacturerData[1];
                    var appData = manData.ManufacturerData.GetSubArray(2 + rdLength, manData.ManufacturerData.Length - (2 + rdLength));
                    var encData = headerData.Merge(appData);

                    // The first byte becomes the total length minus one, matching the rebuilt
                    // content.
                    encData[0] = (byte)(encData.Length - 1);
                    // Bytes 2 and 3 take the M field stored at offsets 6 and 7 of the header, the
                    // same offset HeaderB6 decodes OmField from.
                    encData[2] = manData.ManufacturerData[6];
                    encData[3] = manData.ManufacturerData[7];

                    var newFrame = new Oms.Frame(encData, cryptoEngine, encryptionKey);
                    newFrame.DecodeApplicationData();

                    return newFrame;
                }
            }

            return null;
        }

        /// <summary>
        /// Pobiera dane z nagłówków
        /// </summary>
        /// <param name="encodedData">Zaszyfrowane dane APL</param>
        /// <param name="withCrc">Czy data z CRC</param>
        public RetransmitterResult GetResult(byte[] encodedData, bool withCrc = false)
        {
            if (encodedData == null)
                throw new ArgumentException("encodedData");

            // Example: 30 bytes without CRC give bytes 10 to 29; with CRC the 2 extra bytes are
            // skipped too, giving bytes 12 to 29 (18 bytes).
            var data = encodedData.GetSubArray(10 + (withCrc ? 2 : 0), encodedData.Length - 10 - (withCrc ? 2 : 0));
            // An empty remainder gives null rather than an empty result.
            if (data == null || data.Length == 0)
                return null;

            SetHeaders(data);

            return _retransmitterResult;
        }

        public void Dispose()
        {
            this._retransmitterResult.Dispose();
            this._retransmitterResult = null;
        }

        /// <summary>
        /// The recursion stops when the first byte is neither 0xB6 nor 0xB7; whatever is left is
        /// ignored.
        /// </summary>
        private void SetHeaders(byte[] encodedData)
        {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");

            switch ((CiFieldTypes)encodedData[0])
            {
                case CiFieldTypes.ManufacturerSpecyfic_0xB6:
                    var rdLength = encodedData[1];
                    // Each header takes rdLength + 2 bytes, so rdLength 10 sends bytes from 12
                    // onward to the next round.
                    var data = encodedData.GetSubArray(rdLength + 2, encodedData.Length - (rdLength + 2));
                    // The constructor already decodes, and the Decode call below decodes again;
                    // its return value is the one that gets stored.
                    var header = new Header.HeaderB6.HeaderB6(encodedData);

                    this._retransmitterResult.RetransmitterHeadersData.Add(header);
                    this._retransmitterResult.RetransmittersData.AddRange(header.Decode(encodedData));

                    SetHeaders(data);
                    break;
                case CiFieldTypes.ManufacturerSpecyfic_0xB7:
                    var rdLength2 = encodedData[1];
                    var data2 = encodedData.GetSubArray(rdLength2 + 2, encodedData.Length - (rdLength2 + 2));
                    var header2 = new Header.HeaderB7.HeaderB7(encodedData);

                    this._retransmitterResult.RetransmitterHeadersData.Add(header2);
                    var decoded2 = header2.Decode(encodedData);
                    // HeaderB7 decoding always fails and returns null, so the check stops AddRange
                    // from getting null.
                    if (decoded2 != null)
                        this._retransmitterResult.RetransmittersData.AddRange(decoded2);

                    SetHeaders(data2);
                    break;
            }
        }
        #endregion
    }
}
