/*
 * OMS long-header application data that adds optional AES encryption to the base Wmbus long-header
 * class. OnEncode builds the header and payload, then encrypts from byte 13 using AesKey, the
 * engine in fq and an init vector from Crypto.CreateEncryptionInitVector. OnDecode decrypts from
 * the same offset and then parses the records through DecodeData. Derived classes override
 * EncodeAndAppendData and DecodeData to put their fields in front of the records, so in AES modes
 * those fields are encrypted too.
 */
using System;
using AT.Communication.Exceptions;
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.ApplicationData.Data;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Parameters.Data;
using Apt.Utils.Conversion;
using AT.Prototypes;

namespace AT.Communication.Protocols.Wmbus.Oms.ApplicationData
{
    public class LongHeaderApplicationData : Wmbus.ApplicationData.LongHeaderApplicationData
    {
        /// <summary>
        /// Engine passed to Crypto.Encrypt and Crypto.Decrypt; both public constructors set it.
        /// </summary>
        protected CryptoEngineBase fq;


        /// <summary>
        /// Create new object with values from CI field, dataRecords and DataBlocks
        /// </summary>
        /// <param name="ciField">CI value</param>
        /// <param name="dataBlocks">array of data blocks</param>
        public LongHeaderApplicationData(CiFieldTypes ciField, DataBlock[] dataBlocks, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
        {
            CiField = ciField;
            AesKey = cryptographicKey;
            fq = cryptoEngine;
            Decode(dataBlocks);
        }

        public LongHeaderApplicationData(CiFieldTypes ciField, byte[] aField, byte hw, byte sw, string mField, byte acc, byte sts, ConfigurationField configuration, ParametersCollection parameters, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(ciField, aField, hw, sw, mField, acc, sts, configuration, parameters)
        {
            AesKey = cryptographicKey;
            fq = cryptoEngine;
        }


        protected LongHeaderApplicationData()
        {
        }

        /// <summary>
        /// Encryption key
        /// </summary>
        public byte[] AesKey { get; set; }


        /// <summary>
        /// Decode the <see cref="EncodedDataBase.EncodedData" />
        /// </summary>
        /// <param name="encodedData">incoded data</param>
        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
                throw new ArgumentNullException();

            // Only AesCbcIv and AesCbcVZmienny decrypt. In any other mode, EncodedData is parsed
            // as it stands.
            switch (Header.Configuration.EncryptionMode)
            {
                case EncryptionModes.AesCbcIv:
                case EncryptionModes.AesCbcVZmienny:
                    if (AesKey == null)
                        throw new AtException(AtErrorCodes.NoEncryptionKey);

                    var encryptionInitVector = Crypto.CreateEncryptionInitVector(Header);

                    // Decryption starts at byte 13 in 16-byte blocks, and EncodedData is replaced
                    // by the result, which is two bytes shorter. OnEncode must use the same
                    // offset.
                    EncodedData = Crypto.Decrypt(Header.Configuration.EncryptionMode, encodedData, 13,
                                                      Header.Configuration.NumberOfEncryptedBlocks, 16, fq, encryptionInitVector, AesKey);
                    break;
            }

            // Records start at byte 13, so with 13 or fewer bytes nothing is parsed.
            if (this.EncodedData.Length > 13)
                DecodeData(this.EncodedData, 13, this.EncodedData.Length - 13);
        }


        /// <summary>
        /// Encode the properties of the object into the byte[]
        /// </summary>
        /// <returns></returns>
        protected override byte[] OnEncode()
        {
            var bytes = EncodeHeader();

            // Derived fields and records are appended before encryption, so they fall inside the
            // encrypted blocks.
            EncodeAndAppendData(ref bytes);
            switch (Header.Configuration.EncryptionMode)
            {
                case EncryptionModes.AesCbcIv:
                case EncryptionModes.AesCbcVZmienny:
                    if (AesKey == null)
                        throw new AtException(AtErrorCodes.NoEncryptionKey);
                    var encryptionInitVector = Crypto.CreateEncryptionInitVector(Header);

                    // NumberOfEncryptedBlocks × 16 is the size handed to Encrypt. With zero
                    // blocks, Encrypt pads and encrypts everything after byte 13, so 20 payload
                    // bytes become 32.
                    bytes = Crypto.Encrypt(Header.Configuration.EncryptionMode, bytes, 13,
                                                      Header.Configuration.NumberOfEncryptedBlocks * 16, fq, encryptionInitVector, AesKey);
                    break;
            }

            return bytes;
        }

    }
}
