/*
 * Unwraps wM-Bus frames relayed through retransmitters. GetResult skips a fixed 10-byte prefix and
 * hands the rest to SetHeaders, which walks a chain of B6 and B7 manufacturer headers and collects
 * each header and its decoded retransmitter data into one RetransmitterResult created in the
 * constructor. That same object is returned by every call and released by Dispose. GetOrginalFrame
 * separately rebuilds the relayed frame from a B6 manufacturer payload and decodes it as an OMS
 * frame.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Retransmitters.Data.Header;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.Data;
using Apt.Utils.Conversion;
using AT.Prototypes;

#endregion

namespace AT.Communication.Devices.Wmbus.Retransmitters.Data
{
    #region Using Directives

    #endregion

    /// <summary>
    ///   Manager usługi retransmisji.
    /// </summary>
    public class RetransmitterManager : IDisposable
    {
        #region Fields

        /// <summary>
        /// Shared by every GetResult call; SetHeaders only appends to it and never clears it, until
        /// Dispose releases it.
        /// </summary>
        private RetransmitterResult _retransmitterResult;

        #endregion

        #region Ctors

        public RetransmitterManager()
        {
            _retransmitterResult = new RetransmitterResult();
        }

        #endregion

        #region Public Methods

        public Frame GetOrginalFrame(Frame frame, CryptoEngineBase cryptoEngine = null, byte[] encryptionKey = null)
        {
            if (frame.ApplicationData == null)
                frame.DecodeApplicationData();
            if (frame.ApplicationData is ManufacturerHeaderApplicationData)
            {
                var appData = (ManufacturerHeaderApplicationData) frame.ApplicationData;
                byte[] headerFrame = frame.Header.GetEncodedData(false);

                // Only the B6 layout is rebuilt; any other CI value falls through to the final
                // null.
                if (frame.ApplicationData.CiField == CiFieldTypes.ManufacturerSpecyfic_0xB6)
                {
                    //B6 header + ACC + SEC + data.
                    if (appData.ManufacturerData == null || appData.ManufacturerData.Length < 8)
                        return null;
                    // Payload layout is CI byte, configuration length N, N configuration bytes,
                    // then the relayed data; for a 20-byte payload with N = 6 the relayed data is
                    // bytes 8 to 19, twelve bytes.
                    byte configurationFiledLength = appData.ManufacturerData[1];
                    if (appData.ManufacturerData.Length < 2 /*b6 + confField*/ + configurationFiledLength)
                        return null;
                    byte[] orginalData = appData.ManufacturerData.GetSubArray(2 /*b6 + confField*/ + configurationFiledLength,
                                                                              appData.ManufacturerData.Length - (2 /*b6 + confField. */ + configurationFiledLength));
                    byte[] encodedData = headerFrame.Merge(orginalData);
                    // Byte 0 is rewritten to the count of bytes that follow it, because the merged
                    // array no longer has the length the original header described.
                    encodedData[0] = (byte) (encodedData.Length - 1);
                    // Bytes 2 and 3 of the rebuilt frame take bytes 6 and 7 of the payload; the
                    // minimum length of 8 checked above guarantees both exist.
                    encodedData[2] = appData.ManufacturerData[6];
                    encodedData[3] = appData.ManufacturerData[7];

                    var orginalframe = new AT.Communication.Protocols.Wmbus.Oms.Frame(encodedData, cryptoEngine, encryptionKey, false);
                    orginalframe.DecodeApplicationData();
                    return orginalframe;
                }
            }
            return null;
        }

        /// <summary>
        /// Recursive: each pass consumes one header made of CI byte, length byte N and N bytes,
        /// then calls itself on the remainder. Example: B6, 3, a, b, c, B7, 1, x yields a B6
        /// header, then a B7 header, then stops on the empty remainder. Any other CI byte or a
        /// buffer too short for its declared N ends the walk without error.
        /// </summary>
        private void SetHeaders(byte[] encodedData)
        {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");
            if (encodedData.Length == 0)
                return;
            CiFieldTypes ci = (CiFieldTypes) encodedData[0];
            switch (ci)
            {
                case CiFieldTypes.ManufacturerSpecyfic_0xB6:
                    if (encodedData.Length < 2)
                        break;
                    byte configurationFiledLength = encodedData[1];
                    if (encodedData.Length < 2 /*b6 + confField*/ + configurationFiledLength)
                        break;
                    byte[] restDatab6 = encodedData.GetSubArray(2 /*b6 + confField*/ + configurationFiledLength,
                                                                encodedData.Length - (2 /*b6 + confField. */ + configurationFiledLength));
                    // The header parser receives the whole remaining buffer, including any
                    // following headers, not just its own N bytes.
                    var headerb6 = new Header.HeaderB6.HeaderB6(encodedData);
                    _retransmitterResult.RetransmitterHeadersData.Add(headerb6);
                    _retransmitterResult.RetransmittersData.AddRange(headerb6.Decode(encodedData));
                    SetHeaders(restDatab6);
                    break;
                case CiFieldTypes.ManufacturerSpecyfic_0xB7:
                    if (encodedData.Length < 2)
                        break;
                    byte configurationFiledLengthb7 = encodedData[1];
                    if (encodedData.Length < 2 /*B7 + confField*/ + configurationFiledLengthb7)
                        break;
                    byte[] restDataB7 = encodedData.GetSubArray(2 /*B7 + confField*/ + configurationFiledLengthb7,
                                                                encodedData.Length - (2 /*b7 + confField. */ + configurationFiledLengthb7));
                    var headerb7 = new Header.HeaderB7.HeaderB7(encodedData);
                    _retransmitterResult.RetransmitterHeadersData.Add(headerb7);
                    var decodedb7 = headerb7.Decode(encodedData);
                    // Unlike the B6 branch, a null decode result from a B7 header is tolerated and
                    // simply adds nothing.
                    if (decodedb7 != null)
                        _retransmitterResult.RetransmittersData.AddRange(decodedb7);
                    SetHeaders(restDataB7);
                    break;
            }
        }

        public RetransmitterResult GetResult(byte[] encodedData)
        {
            if (encodedData == null)
                throw new ArgumentException("encodedData");
            // The first 10 bytes are skipped before header parsing; a buffer of exactly 10 bytes
            // leaves nothing to parse and yields null.
            byte[] headerFrame = encodedData.GetSubArray(10, encodedData.Length - 10);
            if (headerFrame == null || headerFrame.Length == 0)
                return null;
            SetHeaders(headerFrame);
            return _retransmitterResult;
        }

        public void Dispose()
        {
            _retransmitterResult.Dispose();
            _retransmitterResult = null;
        }

        #endregion
    }
}
