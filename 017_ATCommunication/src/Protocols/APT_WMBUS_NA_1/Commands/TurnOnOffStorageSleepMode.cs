using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Commands.Bases;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.Wmbus.Data;
using Apt.Utils.Conversion;
using AT.Prototypes;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Commands
{
    /// <summary>
    /// A set/turn on storage sleep mode (command request).
    /// This command is used to change the sleep mode increment.
    /// Command used to make an additional storage without calling service menu.
    /// </summary>
    public class TurnOnOffStorageSleepMode : CommandBase
    {
        /// <summary>
        /// A command code.
        /// </summary>
        public TurnOnStorageModeCommandsCodes Code { get; private set; }

        /// <summary>
        /// Minutes until mode will be turned off. This value is in range [1;31]. The [0;0] will cause exception. 
        /// </summary>
        public byte Minutes { get; private set; }

        /// <summary>
        /// Request constructor.
        /// Allows to set the code and the minutes.
        /// </summary>
        public TurnOnOffStorageSleepMode(CryptoEngineBase cryptoEngine, byte[] cryptographicKey, Address address,
            byte acc, TurnOnStorageModeCommandsCodes code, byte minutes)
            : base (cryptoEngine, cryptographicKey, address, acc, CiFieldTypes.ManufacturerSpecyfic_0xB4)
        {
            // && binds tighter than ||. Minutes must fit five bits, so anything above 31 is
            // rejected. Zero minutes is rejected only when code is also zero.
            if (code == 0 && minutes == 0 || minutes > 31)
            {
                throw new ArgumentOutOfRangeException("minutes");
            }

            this.Minutes = minutes;
            this.Code = code;
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }
        }

        /// <summary>
        /// Response constructor.
        /// </summary>
        public TurnOnOffStorageSleepMode(CryptoEngineBase cryptoEngine, byte[] cryptoGraphicKey)
            : base(cryptoEngine, cryptoGraphicKey, CiFieldTypes.ManufacturerSpecyfic_0xB4)
        {
        }

        protected override void OnDecodeDecryptedData(byte[] encodedData)
        {
            const int codeIndex = 12;
            // 26 bytes are required, the full length of the encoded frame.
            if (encodedData.Length < 10 + 16)
            {
                throw new ArgumentOutOfRangeException("encodedData");
            }

            // The top three bits hold the code and the low five the minutes. For example, 0x8A
            // gives code 0x80 and 10 minutes.
            this.Code = (TurnOnStorageModeCommandsCodes)(encodedData[codeIndex] & 0xe0);
            this.Minutes = (byte)(encodedData[codeIndex] & 0x1f);
        }

        protected override byte[] OnEncodeWithoutEncryption()
        {
            const byte dataMask = 0x2f;
            const int base16 = 16;
            // The frame is 26 bytes: a 12-byte header, one code and minutes byte at 12, then 13
            // bytes of 0x2F filler at 13 to 25.
            var data = new byte[10 + base16];
            data[0] = (byte)this.CiField;
            data[1] = this.Acc;
            this.Address.Encode();
            if (this.Address.HasError)
            {
                throw this.Address.Exception;
            }
            Array.Copy(this.Address.EncodedData, 0, data, 2, this.Address.EncodedDataLength);
            data[10] = dataMask;
            data[11] = dataMask;

            // Code and Minutes are OR-ed into one byte, which the decoder splits again with 0xE0
            // and 0x1F.
            data[10 + 2] = (byte)((byte)this.Code | this.Minutes);
            // filler
            data.Fill(13, 13, dataMask);
            return data;
        }

        protected override void VerifyDecryption(byte[] decryptedData)
        {
            if (decryptedData[10] != AesVerify || decryptedData[11] != AesVerify)
            {
                throw ExceptionFactory.CreateInvalidEncryptionKeyException();
            }
            // Every filler byte from 13 to 25 must decrypt to 0x2F, not just the two header bytes.
            for (var i = 13; i < 26; i++)
            {
                if (decryptedData[i] != AesVerify)
                {
                    throw ExceptionFactory.CreateInvalidEncryptionKeyException();
                }
            }
        }
    }
}
