/*
 * Carries a new 16-byte AES key and an 8-byte verification code in a 42-byte frame: CI, ACC,
 * address, two marker bytes at 10 and 11, the key at 12, the code at 28 and six filler bytes at 36
 * to 41. The request constructor stores both arrays by reference. The key-only constructor leaves
 * them null until OnDecodeDecryptedData slices them out of a decrypted frame. VerifyDecryption
 * checks the marker and filler positions against AesVerify to detect a wrong decryption key.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Commands.Bases;
using AT.Communication.Protocols.Wmbus.Data;
using Apt.Utils.Conversion;
using AT.Prototypes;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Commands
{
    /// <summary>
    /// A set AES key command (request).
    /// </summary>
    public class SetAesKey : CommandBase
    {
        public byte[] CryptographicKeyToSet { get; private set; }

        public byte[] VerificationCode { get; private set; }

        /// <summary>
        /// Request constructor.
        /// </summary>
        public SetAesKey(CryptoEngineBase cryptoEngine, byte[] cryptographicKey, byte[] verificationCode, Address address, byte acc, byte[] cryptographicKeyToSet)
            : base(cryptoEngine, cryptographicKey, address, acc, CiFieldTypes.ManufacturerSpecyfic_0xB5)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            this.CryptographicKeyToSet = cryptographicKeyToSet;
            this.VerificationCode = verificationCode;
        }

        public SetAesKey(CryptoEngineBase cryptoEngine, byte[] cryptoGraphicKey)
            : base(cryptoEngine, cryptoGraphicKey, CiFieldTypes.ManufacturerSpecyfic_0xB5)
        {
        }

        protected override void OnDecodeDecryptedData(byte[] encodedData)
        {
            // 12 + 16 + 8 + 6 = 42, the full frame length, so both slices are in bounds.
            if (encodedData.Length < 12 + 16 + 8 + 6)
            {
                throw new ArgumentOutOfRangeException("encodedData");
            }
            this.CryptographicKeyToSet = encodedData.GetSubArray(12, 16);
            this.VerificationCode = encodedData.GetSubArray(12 + 16, 8);
        }

        protected override byte[] OnEncodeWithoutEncryption()
        {
            // The encoder writes 0x2f as its marker and filler value; base24/3 evaluates to 8, the
            // verification code length.
            const byte dataMask = 0x2f;
            const int cki = 12;
            const int base16 = 16;
            const int base24 = 24;
            var data = new byte[cki + base16 + base24/3 + 6];
            data[0] = (byte)CiField;
            data[1] = Acc;
            Address.Encode();
            if (Address.HasError)
            {
                throw Address.Exception;
            }
            Array.Copy(this.Address.EncodedData, 0, data, 2, Address.EncodedDataLength);
            data[10] = dataMask;
            data[11] = dataMask;
            // These checks run after the address is encoded, so an address error surfaces first.
            // Arrays longer than 16 or 8 bytes are accepted and only their leading bytes are
            // copied.
            if (this.CryptographicKeyToSet == null)
            {
                throw new InvalidOperationException("CryptographicKeyToSet is null.");
            }
            if (this.CryptographicKeyToSet.Length < base16)
            {
                throw new InvalidOperationException("CryptographicKeyToSet is too short.");
            }
            Array.Copy(this.CryptographicKeyToSet, 0, data, cki, base16);
            if (this.VerificationCode == null)
            {
                throw new InvalidOperationException("VerificationCode is null.");
            }
            if (this.VerificationCode.Length < base24/3)
            {
                throw new InvalidOperationException("VerificationCode is too short.");
            }
            Array.Copy(this.VerificationCode, 0, data, cki + base16, base24/3);
            data.Fill(cki + base16 + base24/3, data.Length - (cki + base16 + base24/3), dataMask);
            return data;
        }

        protected override void VerifyDecryption(byte[] decryptedData)
        {
            if (decryptedData[10] != AesVerify || decryptedData[11] != AesVerify)
            {
                throw ExceptionFactory.CreateInvalidEncryptionKeyException();
            }
            // Offsets 36 to 41 are the filler written by the encoder; any mismatch there is
            // reported as an invalid encryption key.
            for (var i = 36; i < 42; i++)
            {
                if (decryptedData[i] != AesVerify)
                {
                    throw ExceptionFactory.CreateInvalidEncryptionKeyException();
                }
            }
        }
    }
}
