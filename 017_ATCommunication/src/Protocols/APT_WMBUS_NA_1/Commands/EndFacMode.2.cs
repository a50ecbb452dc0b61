/*
 * Builds a plain ten-byte command frame: the CI field, the access number, then the encoded
 * address. The base gets no crypto engine or key. The decode and decryption-check hooks are empty,
 * so a received frame of this command yields no fields and passes any check.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Commands.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Commands
{
    public class EndFacMode : CommandBase
    {
        public EndFacMode(Address address, byte acc)
            : base(null, null, address, acc, Wmbus.Data.CiFieldTypes.SendCommand)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }
        }

	    public EndFacMode():base(null, null, Wmbus.Data.CiFieldTypes.SendCommand)
	    {
            
	    }

        protected override void OnDecodeDecryptedData(byte[] encodedData)
        {

        }
        #region Protected methods

        protected override byte[] OnEncodeWithoutEncryption()
        {
            var result = new byte[2 + 8];

            result[0] = (byte)CiField;
            result[1] = Acc;
            Address.Encode();

            if (Address.HasError)
            {
                throw Address.Exception;
            }

            // The buffer leaves exactly eight bytes after the CI and access bytes, so an encoded
            // address longer than eight bytes makes Array.Copy throw.
            Array.Copy(Address.EncodedData, 0, result, 2, Address.EncodedDataLength);

            return result;
        }

        protected override void VerifyDecryption(byte[] decryptedData)
        {

        }

        #endregion
    }
}
