/*
 * Encodes and decodes the 42-byte manufacturer-specific command that carries a new AES key and an
 * eight-byte verification code. The layout is the CI field and access number, the address,
 * BeforStopCode markers at 10 and 11, the key at 12 to 27, the verification code at 28 to 35, and
 * six AfterStopCode bytes at 36 to 41. VerifyDecryption treats any wrong marker or padding byte as
 * a wrong decryption key. OnDecodeDecryptedData then reads the key and code back from the same
 * offsets.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Commands.Bases;
using Apt.Utils.Conversion;
using AT.Prototypes;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Commands
{
	public class SetAesKey : CommandBase
    {
        public byte[] CryptographicKeyToSet { get; private set; }

        public byte[] VerificationCode { get; private set; }

        public SetAesKey(CryptoEngineBase cryptoEngine, byte[] cryptographicKey, byte[] verificationCode, Address address, byte acc, byte[] cryptographicKeyToSet) : base(cryptoEngine, cryptographicKey, address, acc, Wmbus.Data.CiFieldTypes.ManufacturerSpecyfic_0xB5)
		{
			if (address == null)
			{
				throw new ArgumentNullException("address");
			}

            // The key and the code are stored unchecked here. Null or short values only fail
            // later, in OnEncodeWithoutEncryption.
            CryptographicKeyToSet = cryptographicKeyToSet;
            VerificationCode = verificationCode;
        }

	    public SetAesKey(CryptoEngineBase cryptoEngine, byte[] cryptoGraphicKey) : base(cryptoEngine, cryptoGraphicKey, Wmbus.Data.CiFieldTypes.ManufacturerSpecyfic_0xB5)
        {
        }


        #region Protected methods

        protected override void OnDecodeDecryptedData(byte[] encodedData)
        {
            // 42 is the full frame size, so the key and code offsets read below are always in
            // range.
            if (encodedData.Length < 42)
			{
				throw new ArgumentOutOfRangeException("encodedData");
            }

            CryptographicKeyToSet = encodedData.GetSubArray(12, 16);
            VerificationCode = encodedData.GetSubArray(28, 8);
        }

        protected override byte[] OnEncodeWithoutEncryption()
		{
			// CI and access number 2, address 8, control bytes 2, key 16, verification code 8, padding 6: 42 bytes.
			var result = new byte[2 + 8 + 2 + 16 + 8 + 6];

            result[0] = (byte)CiField;
            result[1] = Acc;
            // The address is encoded, and can throw, before the key and code are checked. An
            // address error therefore takes priority over a missing key.
            Address.Encode();

            if (Address.HasError)
            {
                throw Address.Exception;
            }

            Array.Copy(Address.EncodedData, 0, result, 2, Address.EncodedDataLength);

            result[10] = (byte)ControlByteValues.BeforStopCode;
            result[11] = (byte)ControlByteValues.BeforStopCode;

		    if (CryptographicKeyToSet == null)
		    {
		        throw new InvalidOperationException(string.Format("{0} is null.","CryptographicKeyToSet"));
		    }

		    // A key longer than 16 bytes passes this check, but only its first 16 bytes are
		    // copied. The same holds for a verification code longer than eight bytes.
		    if (CryptographicKeyToSet.Length < 16)
		    {
                throw new InvalidOperationException(string.Format("{0} is too short.", "CryptographicKeyToSet"));
            }

            Array.Copy(CryptographicKeyToSet, 0, result, 12, 16);

		    if (VerificationCode == null)
		    {
		        throw new InvalidOperationException(string.Format("{0} is null.", "VerificationCode"));
		    }

		    if (VerificationCode.Length < 8)
		    {
		        throw new InvalidOperationException(string.Format("{0} is too short.", "VerificationCode"));
            }
                
            Array.Copy(VerificationCode, 0, result, 12 + 16, 8);

            // The six padding bytes at 36 to 41 get AfterStopCode. VerifyDecryption checks them
            // together with the markers.
            result.Fill(12 + 16 + 8, 6, (byte)ControlByteValues.AfterStopCode);

            return result;
        }

        protected override void VerifyDecryption(byte[] decryptedData)
		{
            if (decryptedData[10] != (byte)ControlByteValues.BeforStopCode || decryptedData[11] != (byte)ControlByteValues.BeforStopCode)
			{
                throw ExceptionFactory.CreateInvalidEncryptionKeyException();
            }

			// The loop runs from 36 up to, but not including, 42, which covers exactly the padding
			// that OnEncodeWithoutEncryption filled.
			for (int i = 12 + 16 + 8; i < 12 + 16 + 8 + 6; i++)
			{
				if (decryptedData[i] != (byte)ControlByteValues.AfterStopCode)
				{
                    throw ExceptionFactory.CreateInvalidEncryptionKeyException();
				}
			}
        }

		#endregion
	}
}
