/*
 * Base for manufacturer-specific application data whose bytes from EncryptionStartIndex onward are
 * encrypted with a key and an initialization vector taken from the address. Decoding runs in a
 * fixed order: the subclass parses the header from the raw bytes, the tail is decrypted into a
 * copy, and the subclass verifies that plaintext and then parses it. Encoding asks the subclass
 * for the plain frame, keeps it in DecryptedData and encrypts the same tail. GetUserData and
 * SetUserData read and replace the plaintext tail, and SetUserData also refreshes EncodedData. For
 * CI fields 0xAA and 0xB6, both directions pass bytes through unencrypted.
 */
using System;
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Prototypes;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1
{
    public abstract class ManufacturerSpecificAppDataBase : ManufacturerHeaderApplicationData
    {
        #region Private Fields

        protected const byte AesVerify = 47;
        private readonly CryptoEngineBase _cryptoEngine;
        private readonly byte[] _cryptographicKey;

        #endregion Private Fields

        #region Protected Properties

        /// <summary>
        /// Bytes before this index stay in clear text, and everything from it to the end goes
        /// through the crypto engine.
        /// </summary>
        protected abstract int EncryptionStartIndex { get; }

        #endregion Protected Properties

        #region Public Properties

        /// <summary>
        /// Plaintext of the whole frame. It is set by OnDecode and OnEncode, and built on demand by
        /// GetUserData and SetUserData.
        /// </summary>
        public byte[] DecryptedData { get; private set; }
        public Address Address { get; protected set; }
        /// <summary>
        /// Repeated eight times to fill the second half of the initialization vector.
        /// </summary>
        public byte Acc { get; set; }
        #endregion Public Properties

        #region Protected Constructors

        protected ManufacturerSpecificAppDataBase(CryptoEngineBase cryptoEngine, byte[] cryptographicKey, Address address, byte acc, CiFieldTypes ciField)
        {
            CiField = ciField;

            // A null address is replaced by a default Address, so the vector is then built from
            // default field values.
            Address = address ?? new Address();

            Acc = acc;

            _cryptoEngine = cryptoEngine;
            _cryptographicKey = cryptographicKey;
        }

        #endregion Protected Constructors

        #region Public Methods

        /// <summary>
        /// Returns the plaintext after EncryptionStartIndex, building the plain frame from the
        /// subclass first if none exists yet. For example, a 40-byte frame with start index 8
        /// yields 32 bytes.
        /// </summary>
        public byte[] GetUserData()
        {
            if (DecryptedData == null)
            {
                DecryptedData = OnEncodeWithoutEncryption();
            }

            return DecryptedData.GetSubArray(EncryptionStartIndex, DecryptedData.Length - EncryptionStartIndex);
        }

        public void SetUserData(byte[] userData)
        {
            if (userData == null)
            {
                throw new ArgumentNullException(nameof(userData));
            }

            if (DecryptedData == null)
            {
                DecryptedData = OnEncodeWithoutEncryption();
            }

            // Reached only when the subclass returned null, in which case a zero-filled header is
            // allocated in front of the user data.
            if (DecryptedData == null)
            {
                DecryptedData = new byte[EncryptionStartIndex + userData.Length];
            }
            else if (DecryptedData.Length != userData.Length + EncryptionStartIndex)
            {
                var dataTemp = DecryptedData;
                Array.Resize(ref dataTemp, userData.Length + EncryptionStartIndex);
                DecryptedData = dataTemp;
            }

            Array.Copy(userData, 0, DecryptedData, EncryptionStartIndex, userData.Length);
            // EncodedData receives the encrypted frame, while DecryptedData keeps the plaintext.
            EncodedData = Encrypt(DecryptedData, EncryptionStartIndex, DecryptedData.Length - EncryptionStartIndex);
        }

        /// <summary>
        /// Sealed, so subclasses take part through the abstract steps instead of replacing the
        /// order. The header is parsed from the raw buffer before decryption.
        /// </summary>
        protected sealed override void OnDecode(byte[] encodedData)
        {
            OnDecodeHeader(encodedData);
            DecryptedData = Decrypt(encodedData, EncryptionStartIndex, encodedData.Length - EncryptionStartIndex);
            // Verification runs before the decrypted fields are parsed, so a subclass can reject
            // bad plaintext first.
            VerifyDecryption(DecryptedData);
            OnDecodeDecryptedData(DecryptedData);
        }

        protected sealed override byte[] OnEncode()
        {
            // The initialization vector is taken from the address, so encoding without one is
            // refused.
            if (Address == null)
            {
                throw new InvalidOperationException("No address");
            }

            DecryptedData = OnEncodeWithoutEncryption();
            return Encrypt(DecryptedData, EncryptionStartIndex, DecryptedData.Length - EncryptionStartIndex);
        }

        /// <summary>
        /// Rounds up to the next multiple of blockSize. Example: 37 with 16 gives mod 5, so the
        /// result is 37 + 11 = 48, while 32 and 0 are returned unchanged.
        /// </summary>
        protected int GetAlignedLength(int currentLength, int blockSize = 16)
        {
            var mod = currentLength % blockSize;

            if (mod != 0)
            {
                return currentLength + (blockSize - mod);
            }

            return currentLength;
        }

        protected abstract byte[] OnEncodeWithoutEncryption();

        protected abstract void OnDecodeHeader(byte[] data);

        protected abstract void OnDecodeDecryptedData(byte[] decryptedData);

        protected abstract void VerifyDecryption(byte[] decryptedData);

        #endregion Public Methods

        #region Private Methods

        private byte[] Encrypt(byte[] data, int idx, int length)
        {
            // For CI fields 0xAA and 0xB6 the data is returned as is, with no engine or key
            // checks.
            switch (CiField)
            {
                case CiFieldTypes.ManufacturerSpecyfic_0xAA:
                case CiFieldTypes.ManufacturerSpecyfic_0xB6:
                    break;

                default:
                    if (_cryptoEngine == null)
                    {
                        throw new InvalidOperationException("No encryption engine");
                    }

                    if (_cryptographicKey == null)
                    {
                        throw new InvalidOperationException("No cryptographic key");
                    }

                    // Works on a copy, so the caller's array (DecryptedData) stays plaintext. Only
                    // the first length bytes of the engine output are written back, so the frame
                    // keeps its size.
                    data = data.Copy(0, data.Length);
                    var dataToEncrypt = data.GetSubArray(idx, length);
                    var iv = GetCryptoInitializationVector();
                    Array.Copy(_cryptoEngine.Encrypt(dataToEncrypt, _cryptographicKey, iv), 0, data, idx, length);
                    break;
            }

            return data;
        }

        private byte[] Decrypt(byte[] data, int idx, int length)
        {
            switch (CiField)
            {
                case CiFieldTypes.ManufacturerSpecyfic_0xAA:
                case CiFieldTypes.ManufacturerSpecyfic_0xB6:
                    break;

                default:
                    if (_cryptoEngine == null)
                    {
                        throw new InvalidOperationException("No encryption engine");
                    }

                    if (_cryptographicKey == null)
                    {
                        throw new InvalidOperationException("No cryptographic key");
                    }

                    // The copy leaves the received buffer unchanged and carries the header bytes
                    // over as they are.
                    data = data.Copy(0, data.Length);
                    var dataToDecrypt = data.GetSubArray(idx, length);
                    var iv = GetCryptoInitializationVector();
                    Array.Copy(_cryptoEngine.Decrypt(dataToDecrypt, _cryptographicKey, iv), 0, data, idx, length);
                    break;
            }

            return data;
        }

        /// <summary>
        /// Builds a 16-byte vector: address bytes 4-5 (manufacturer code), then 0-3 (serial
        /// number), then 6-7 (version and type), then Acc eight times. The address is encoded first
        /// if it has no encoded bytes yet.
        /// </summary>
        private byte[] GetCryptoInitializationVector()
        {
            if (Address == null)
            {
                throw new InvalidOperationException("Address is null. Cannot create initialization vector.");
            }

            if (Address.EncodedData == null)
            {
                Address.Encode();
            }

            return new byte[]
            {
                Address.EncodedData[4], Address.EncodedData[5],
                Address.EncodedData[0], Address.EncodedData[1], Address.EncodedData[2], Address.EncodedData[3],
                Address.EncodedData[6], Address.EncodedData[7],
                Acc, Acc, Acc, Acc, Acc, Acc, Acc, Acc
            };
        }

        #endregion Private Methods
    }
}
