/*
 * Base for manufacturer-specific application data whose bytes from EncryptionStartIndex onward are
 * encrypted, while the header before them stays plain. On decode, the subclass parses the header,
 * the base decrypts the tail into DecryptedData, and the subclass verifies and then parses the
 * plaintext. On encode, the subclass builds the full plaintext and the base encrypts its tail. The
 * initialization vector is built from the encoded Address and Acc. The CI values 0xAA and 0xB6
 * skip the crypto engine and pass bytes through unchanged.
 */
using System;
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.Data;
using Apt.Utils.Conversion;
using AT.Prototypes;


namespace AT.Communication.Protocols.APT_WMBUS_NA_1
{
    public abstract class ManufacturerSpecificAppDataBase : ManufacturerHeaderApplicationData
    {
        protected const byte AesVerify = 0x2F;

        /// <summary>
        /// The engine and key may be null; they are checked only when a CI field that needs
        /// encryption is processed.
        /// </summary>
        private readonly CryptoEngineBase _cryptoEngine;
        private readonly byte[] _cryptographicKey;

        /// <summary>
        /// Offset of the first encrypted byte; the header bytes before it are never passed to the
        /// crypto engine.
        /// </summary>
        protected abstract int EncryptionStartIndex { get; }

        protected abstract void OnDecodeHeader(byte[] data);
        protected abstract void OnDecodeDecryptedData(byte[] decryptedData);
        protected abstract byte[] OnEncodeWithoutEncryption();
        protected abstract void VerifyDecryption(byte[] decryptedData);


        /// <summary>
        /// Whole plaintext message, header included. It is set by decoding, encoding and
        /// SetUserData, or lazily by GetUserData.
        /// </summary>
        public byte[] DecryptedData { get; private set; }

        public Address Address { get; protected set; }

        /// <summary>
        /// Repeated eight times in the initialization vector, so changing it changes the
        /// ciphertext.
        /// </summary>
        public byte Acc { get; set; }


        protected ManufacturerSpecificAppDataBase(CryptoEngineBase cryptoEngine, byte[] cryptographicKey,
            Address address, byte acc,
            CiFieldTypes ciField)
        {
            CiField = ciField;
            // A null address becomes a new Address, so the null check in OnEncode only fires if a
            // subclass later clears it.
            Address = address ?? new Address();
            Acc = acc;

            _cryptoEngine = cryptoEngine;
            _cryptographicKey = cryptographicKey;
        }


        /// <summary>
        /// Returns the plaintext tail after the header: with EncryptionStartIndex 4 and a 20-byte
        /// plaintext, it yields 16 bytes. If nothing has been decoded or encoded yet, the plaintext
        /// is first built by the subclass.
        /// </summary>
        public byte[] GetUserData()
        {
            if (DecryptedData == null)
                DecryptedData = OnEncodeWithoutEncryption();

            return DecryptedData.GetSubArray(EncryptionStartIndex, DecryptedData.Length - EncryptionStartIndex);
        }

        public void SetUserData(byte[] userData)
        {
            if (userData == null)
                throw new ArgumentNullException(nameof(userData));

            if (DecryptedData == null)
                DecryptedData = OnEncodeWithoutEncryption();

            // Covers a subclass that returns null, giving a zeroed header followed by the user
            // data.
            if (DecryptedData == null)
                DecryptedData = new byte[EncryptionStartIndex + userData.Length];

            // Array.Resize keeps the leading bytes, so the header survives: a start index of 4 and
            // 32 user bytes give a 36-byte buffer.
            if (DecryptedData.Length != userData.Length + EncryptionStartIndex)
            {
                var resized = DecryptedData;
                Array.Resize(ref resized, userData.Length + EncryptionStartIndex);
                DecryptedData = resized;
            }

            Array.Copy(userData, 0, DecryptedData, EncryptionStartIndex, userData.Length);

            // EncodedData is set directly; OnEncodeWithoutEncryption and OnDecodeDecryptedData are
            // not called for the new content.
            EncodedData = Encrypt(DecryptedData, EncryptionStartIndex, DecryptedData.Length - EncryptionStartIndex);
        }



        protected sealed override void OnDecode(byte[] encodedData)
        {
            // The header is read before decrypting, so any Address or Acc it sets is used for the
            // IV. Verification runs before the plaintext is parsed.
            OnDecodeHeader(encodedData);
            DecryptedData = Decrypt(encodedData, EncryptionStartIndex, encodedData.Length - EncryptionStartIndex);
            VerifyDecryption(DecryptedData);

            OnDecodeDecryptedData(DecryptedData);
        }

        protected sealed override byte[] OnEncode()
        {
            if (Address == null)
                throw new InvalidOperationException("No address");


            // The plaintext is rebuilt on every encode, replacing whatever SetUserData stored in
            // DecryptedData.
            DecryptedData = OnEncodeWithoutEncryption();

            return Encrypt(DecryptedData, EncryptionStartIndex, DecryptedData.Length - EncryptionStartIndex);
        }

        /// <summary>
        /// Rounds up to a multiple of blockSize: 17 gives 32, while 32 stays 32 and 0 stays 0.
        /// </summary>
        protected int GetAlignedLength(int currentLength, int blockSize = 16)
        {
            var mod = currentLength % blockSize;
            if (mod != 0)
                return currentLength - mod + blockSize;

            return currentLength;
        }

        private byte[] Encrypt(byte[] data, int idx, int length)
        {
            switch (CiField)
                {
                // For these CI values the input array itself is returned, so EncodedData and
                // DecryptedData can end up as the same instance.
                case CiFieldTypes.ManufacturerSpecyfic_0xAA:
                case CiFieldTypes.ManufacturerSpecyfic_0xB6:
                    break;


                default:
                    if (_cryptoEngine == null)
                        throw new InvalidOperationException("No encryption engine");

                    if (_cryptographicKey == null)
                        throw new InvalidOperationException("No cryptographic key");

                    // Copying keeps the caller's array, which here is DecryptedData, in plaintext.
                    data = data.Copy(0, data.Length);

                    var suppliment = data.GetSubArray(idx, length);
                    var iv = GetCryptoInitializationVector();

                    var enc = _cryptoEngine.Encrypt(suppliment, _cryptographicKey, iv);

                    // Exactly length bytes are copied back, so the engine output must be at least
                    // that long or Array.Copy throws.
                    Array.Copy(enc, 0, data, idx, length);

                    break;
                }

            return data;
        }

        private byte[] Decrypt(byte[] data, int idx, int length)
        {
            switch (CiField)
                {
                // These CI values hand back the received array unchanged, so DecryptedData is the
                // encoded input itself.
                case CiFieldTypes.ManufacturerSpecyfic_0xAA:
                case CiFieldTypes.ManufacturerSpecyfic_0xB6:
                    break;

                default:
                    if (_cryptoEngine == null)
                        throw new InvalidOperationException("No encryption engine");

                    if (_cryptographicKey == null)
                        throw new InvalidOperationException("No cryptographic key");

                    // Works on a copy so the received encodedData keeps its ciphertext.
                    data = data.Copy(0, data.Length);

                    var suppliment = data.GetSubArray(idx, length);
                    var iv = GetCryptoInitializationVector();

                    var dec = _cryptoEngine.Decrypt(suppliment, _cryptographicKey, iv);


                    Array.Copy(dec, 0, data, idx, length);

                    break;
                }

            return data;
        }

        /// <summary>
        /// Builds 16 bytes: encoded address bytes 4, 5, 0, 1, 2, 3, 6 and 7, followed by Acc eight
        /// times. The address is encoded first if it has no bytes yet, and it must provide at least
        /// eight bytes.
        /// </summary>
        private byte[] GetCryptoInitializationVector()
        {
            if (Address == null)
                throw new InvalidOperationException("Address is null. Cannot create initialization vector.");

            if (Address.EncodedData == null)
                Address.Encode();

            return new[]
            {
                Address.EncodedData[4], Address.EncodedData[5], Address.EncodedData[0], Address.EncodedData[1], Address.EncodedData[2], Address.EncodedData[3], Address.EncodedData[6], Address.EncodedData[7],
                Acc, Acc, Acc, Acc, Acc, Acc, Acc, Acc
            };
        }
    }
}
