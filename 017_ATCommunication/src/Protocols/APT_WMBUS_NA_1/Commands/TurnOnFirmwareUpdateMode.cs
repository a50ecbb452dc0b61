/*
 * Builds the firmware-update-mode request as a 26-byte frame: CI, ACC, encoded address, two
 * AesVerify bytes, an 8-byte copy of the address rebuilt from its parts, and AesVerify filler.
 * Three constructors cover a keyed request with an address, a keyed instance without one, and an
 * instance with no crypto engine or key. Decoding reads nothing. VerifyDecryption checks the two
 * verification bytes and the filler to catch a wrong key.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Commands.Bases;
using AT.Communication.Protocols.Wmbus.Data;
using Apt.Utils.Conversion;
using AT.Prototypes;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Commands
{
    /// <summary>
    /// A turn on firmware update mode command (request).
    /// This command is used downloaded new firmware on a device. This make a register module to wake-up during new firmware installation. 
    /// </summary>
    public class TurnOnFirmwareUpdateMode : CommandBase
    {
        public TurnOnFirmwareUpdateMode(CryptoEngineBase cryptoEngine, byte[] cryptographicKey, Address address, byte acc)
            : base(cryptoEngine, cryptographicKey, address, acc, CiFieldTypes.ManufacturerSpecyfic_0xB7)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }
        }

        public TurnOnFirmwareUpdateMode(CryptoEngineBase cryptoEngine, byte[] cryptoGraphicKey)
            : base(cryptoEngine, cryptoGraphicKey, CiFieldTypes.ManufacturerSpecyfic_0xB7)
        {
        }

        public TurnOnFirmwareUpdateMode()
            : base(null, null, CiFieldTypes.ManufacturerSpecyfic_0xB7)
        {
        }

        protected override void OnDecodeDecryptedData(byte[] encodedData)
        {
        }

        protected override byte[] OnEncodeWithoutEncryption()
        {
            Address.Encode();
            if (Address.HasError)
            {
                throw Address.Exception;
            }
            var fullAddress = Address;
            // Each part is encoded on its own so its Data array is current before being copied
            // below.
            fullAddress.SerialNumber.Encode();
            fullAddress.ManufacturerCode.Encode();
            fullAddress.Version.Encode();
            fullAddress.Type.Encode();
            // Layout at offsets 12 to 19: manufacturer code (2 bytes), serial number (4), version
            // (1), type (1).
            var preparedAddress = new byte[8];
            Array.Copy(fullAddress.ManufacturerCode.Data, 0, preparedAddress, 0, 2);
            Array.Copy(fullAddress.SerialNumber.Data, 0, preparedAddress, 2, 4);
            preparedAddress[6] = fullAddress.Version.Data[0];
            preparedAddress[7] = fullAddress.Type.Data[0];
            var data = new byte[26];
            Array.Copy(this.Address.EncodedData, 0, data, 2, this.Address.EncodedDataLength);
            data[0] = (byte)CiField;
            data[1] = Acc;
            Address.Encode();
            if (Address.HasError)
            {
                throw Address.Exception;
            }
            Array.Copy(this.Address.EncodedData, 0, data, 2, this.Address.EncodedDataLength);
            data[10] = AesVerify;
            data[11] = AesVerify;
            Array.Copy(preparedAddress, 0, data, 12, preparedAddress.Length);
            // filler
            data.Fill(20, data.Length - 20, AesVerify);
            return data;
        }

        protected override void VerifyDecryption(byte[] decryptedData)
        {
            if (decryptedData[10] != AesVerify || decryptedData[11] != AesVerify)
            {
                throw ExceptionFactory.CreateInvalidEncryptionKeyException();
            }
            // The filler written by the encoder must decrypt back to AesVerify; otherwise the key
            // is treated as invalid.
            for (var i = 20; i < 26; i++)
            {
                if(decryptedData[i] != AesVerify)
                   throw ExceptionFactory.CreateInvalidEncryptionKeyException();
            }
        }
    }
}
