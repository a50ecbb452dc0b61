/*
 * Encodes and decodes a manufacturer-specific command that packs a mode code and a minute count
 * into one byte. The 26-byte frame holds the CI field and access number, the address,
 * BeforStopCode markers at 10 and 11, the packed byte at 12, and thirteen AfterStopCode bytes at
 * 13 to 25. VerifyDecryption checks the markers and the padding before OnDecodeDecryptedData
 * unpacks byte 12.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Commands.Bases;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Prototypes;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Commands
{
    public class TurnOnOffStorageSleepMode : CommandBase
    {
        public TurnOnStorageModeCommandsCodes Code { get; private set; }

        public byte Minutes { get; private set; }

        public TurnOnOffStorageSleepMode(CryptoEngineBase cryptoEngine, byte[] cryptographicKey, Address address, byte acc, TurnOnStorageModeCommandsCodes code, byte minutes)
            : base(cryptoEngine, cryptographicKey, address, acc, Wmbus.Data.CiFieldTypes.ManufacturerSpecyfic_0xB4)
        {
            const int MaximumAllowedMinutes = 31;
            // Minutes take five bits of the packed byte, hence the limit of 31. A code of value 0
            // with zero minutes is also rejected. For example, code 0 with 5 minutes passes, and
            // any code with 32 minutes throws.
            if (((byte)code == 0 && minutes == 0) || minutes > MaximumAllowedMinutes)
            {
                throw new ArgumentOutOfRangeException("minutes");
            }

            // Code and Minutes are assigned before the null-address check, so a null address still
            // throws, but only after they are set.
            Minutes = minutes;
            Code = code;

            if (address == null)
            {
                throw new ArgumentNullException("address");
            }
        }

        public TurnOnOffStorageSleepMode(CryptoEngineBase cryptoEngine, byte[] cryptoGraphicKey) : base(cryptoEngine, cryptoGraphicKey, Wmbus.Data.CiFieldTypes.ManufacturerSpecyfic_0xB4)
        {
        }


        #region Protected methods

        protected override void OnDecodeDecryptedData(byte[] encodedData)
        {
            if (encodedData.Length < 26)
            {
                throw new ArgumentOutOfRangeException("encodedData");
            }

            // The top three bits give Code and the low five bits give Minutes. For example, 0x4A
            // splits into 0x40 and 10.
            Code = (TurnOnStorageModeCommandsCodes)((encodedData[12] & 0xE0));
            Minutes = (byte)(encodedData[12] & 0x1F);
        }

        protected override byte[] OnEncodeWithoutEncryption()
        {
            const int ControlBytesLength = 16;

            // The size is ten bytes of CI field, access number and address, plus sixteen bytes
            // from the markers onward, 26 in all.
            var result = new byte[10 + ControlBytesLength];

            result[0] = (byte)CiField;
            result[1] = Acc;
            Address.Encode();

            if (Address.HasError)
            {
                throw Address.Exception;
            }

            Array.Copy(Address.EncodedData, 0, result, 2, Address.EncodedDataLength);

            result[10] = (byte)ControlByteValues.BeforStopCode;
            result[11] = (byte)ControlByteValues.BeforStopCode;
            // Code is ORed in unshifted. Its numeric value must therefore lie in the top three
            // bits, or the 0xE0 and 0x1F masks on decode cannot separate it from Minutes.
            result[12] = (byte)((byte)Code | Minutes);
            result.Fill(13, 13, (byte)ControlByteValues.AfterStopCode);

            return result;
        }

        protected override void VerifyDecryption(byte[] decryptedData)
        {
            if (decryptedData[10] != (byte)ControlByteValues.BeforStopCode || decryptedData[11] != (byte)ControlByteValues.BeforStopCode)
            {
                throw ExceptionFactory.CreateInvalidEncryptionKeyException();
            }

            // Bytes 13 to 25 must all be AfterStopCode, as written by Fill(13, 13) above.
            for (int i = 13; i < 26; i++)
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
