/*
 * Builds the end-factory-mode request as a fixed 10-byte frame: CI byte, ACC byte, then the
 * encoded address. Both constructors give the base no crypto engine or key, and the decode and
 * decryption-check hooks are empty. The frame therefore holds nothing past this header.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Commands.Bases;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Prototypes;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Commands
{
    /// <summary>
    /// An end factory mode command (request).
    /// It takes the device out of the FAC state and returns the meters to normal operation.
    /// </summary>
    public class EndFacMode : CommandBase
    {
        public EndFacMode(Address address, byte acc)
            : base(null, null, address, acc, CiFieldTypes.ManufacturerSpecyfic_0xB6)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }
        }

        public EndFacMode()
            : base(null, null, CiFieldTypes.ManufacturerSpecyfic_0xB6)
        {
        }

        protected override void OnDecodeDecryptedData(byte[] encodedData)
        {
        }

        protected override byte[] OnEncodeWithoutEncryption()
        {
            var data = new byte[10];
            data[0] = (byte)this.CiField;
            data[1] = this.Acc;
            // The address is encoded at frame-build time and any encoding error is rethrown.
            // Offsets 2 to 9 leave the address 8 bytes.
            this.Address.Encode();
            if (this.Address.HasError)
            {
                throw this.Address.Exception;
            }
            Array.Copy(this.Address.EncodedData, 0, data, 2, this.Address.EncodedDataLength);
            return data;
        }

        protected override void VerifyDecryption(byte[] decryptedData)
        {
        }
    }
}
