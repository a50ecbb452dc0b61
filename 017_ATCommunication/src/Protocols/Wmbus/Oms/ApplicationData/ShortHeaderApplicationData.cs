/*
 * OMS short-header application data with optional AES encryption on top of the base Wmbus
 * short-header class. The short header carries no address, so the data link layer header is kept
 * alongside it and combined with it to build the init vector. Encryption, decryption and record
 * parsing all start right after the application header, at Header.Lenght + 1. The alarm and error
 * subclasses plug in through DecodeData, and in AES modes any exception they raise is reported as
 * a wrong key.
 */
using System;
using AT.Communication.Exceptions;
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.ApplicationData.Data;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Parameters.Data;
using AT.Prototypes;

namespace AT.Communication.Protocols.Wmbus.Oms.ApplicationData
{
    public class ShortHeaderApplicationData : Wmbus.ApplicationData.ShortHeaderApplicationData
    {
        /// <summary>
        /// Encryption key
        /// </summary>
        public byte[] AesKey { get; set; }

        /// <summary>
        /// DataLinkLayer header
        /// </summary>
        protected internal Header DataLinkLayerHeader;


        /// <summary>
        /// Create new object with values from CI field, dataRecords and DataBlocks
        /// </summary>
        /// <param name="ciField">CI value</param>
        /// <param name="dataBlocks">array of data blocks</param>
        public ShortHeaderApplicationData(Header header, CiFieldTypes ciField, DataBlock[] dataBlocks, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
        {
            // The data link layer header is stored before Decode so that the AesCbcVZmienny init
            // vector can read its M field, A field, Sw and Hw.
            DataLinkLayerHeader = header;
            CiField = ciField;
            AesKey = cryptographicKey;
            CryptoEngine = cryptoEngine;
            Decode(dataBlocks);
        }


        /// <summary>
        /// This constructor leaves DataLinkLayerHeader unset, so it must be assigned before
        /// encoding in AesCbcVZmienny mode, where the init vector reads it.
        /// </summary>
        public ShortHeaderApplicationData(CiFieldTypes ciField, byte accessNumber, byte status, ConfigurationField configuration, ParametersCollection parameters, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(ciField, accessNumber, status, configuration, parameters)
        {
            AesKey = cryptographicKey;
            CryptoEngine = cryptoEngine;
        }

        /// <summary>
        /// Engine handed to Crypto.Encrypt and Crypto.Decrypt.
        /// </summary>
        protected CryptoEngineBase CryptoEngine;

        protected ShortHeaderApplicationData()
        {
        }

        /// <summary>
        /// Decode the <see cref="EncodedDataBase.EncodedData" />
        /// </summary>
        /// <param name="encodedData">incoded data</param>
        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
                throw new ArgumentNullException();

            // The encrypted area and the records begin right after the application header, and
            // OnEncode computes the same offset.
            int startIndex = (Header.Lenght + 1);
            if (Header.Configuration.EncryptionMode == EncryptionModes.AesCbcVZmienny ||
                Header.Configuration.EncryptionMode == EncryptionModes.AesCbcIv)
            {
                if (AesKey == null)
                    throw new AtException(AtErrorCodes.NoEncryptionKey);

                byte[] encryptionInitVector = Crypto.CreateEncryptionInitVector(Header, DataLinkLayerHeader);

                // Decrypt removes the two 0x2F marker bytes, so EncodedData ends up two bytes
                // shorter than encodedData.
                EncodedData = Crypto.Decrypt(Header.Configuration.EncryptionMode, encodedData, startIndex,
                                                  Header.Configuration.NumberOfEncryptedBlocks, 16, CryptoEngine, encryptionInitVector, AesKey);
                if (EncodedData.Length > startIndex)
                {
                    // A wrong key can still pass Decrypt's two-byte check and then leave records
                    // that cannot be parsed. Any parse failure here is therefore rethrown as
                    // InvalidEncryptionKey, and the original exception is dropped.
                    try
                    {
                        DecodeData(EncodedData, startIndex, EncodedData.Length - startIndex);
                    }
                    catch
                    {
                        throw new AtException(AtErrorCodes.InvalidEncryptionKey);
                    }
                }
            }
            else if (EncodedData.Length > startIndex)
                DecodeData(EncodedData, startIndex, EncodedData.Length - startIndex);
        }


        /// <summary>
        /// Encode the properties of the object into the byte[]
        /// </summary>
        /// <returns></returns>
        protected override byte[] OnEncode()
        {
            var bytes = EncodeHeader();

            // Records are appended before encryption so that they fall inside the encrypted
            // blocks.
            EncodeAndAppendData(ref bytes);
            int startIndex = (Header.Lenght + 1);
            switch (Header.Configuration.EncryptionMode)
            {
                case EncryptionModes.AesCbcIv:
                case EncryptionModes.AesCbcVZmienny:
                    if (AesKey == null)
                        throw new AtException(AtErrorCodes.NoEncryptionKey);
                    var encryptionInitVector = Crypto.CreateEncryptionInitVector(Header, DataLinkLayerHeader);
                    // The offset matches OnDecode. With NumberOfEncryptedBlocks 0, Encrypt pads
                    // and encrypts the whole payload after the header.
                    bytes = Crypto.Encrypt(Header.Configuration.EncryptionMode, bytes,
                                                      startIndex,
                                                      Header.Configuration.NumberOfEncryptedBlocks * 16, CryptoEngine, encryptionInitVector, AesKey);
                    break;
            }

            return bytes;
        }
    }
}
