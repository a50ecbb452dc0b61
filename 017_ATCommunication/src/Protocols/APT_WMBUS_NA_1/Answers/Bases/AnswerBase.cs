/*
 * Checks the two-byte header shared by these answer frames. Byte 0 must equal the frame's CI
 * field, and byte 1 is stored in Acc; subclasses supply payload decoding and encoding.
 */
using AT.Communication.Protocols.Wmbus.Data;
using AT.Prototypes;

using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Answers.Bases
{
    public abstract class AnswerBase : ManufacturerSpecificAppDataBase
    {
        protected AnswerBase(CryptoEngineBase cryptoEngine, byte[] cryptographicKey, Address address, byte acc, CiFieldTypes ciField)
            : base(cryptoEngine, cryptographicKey, address, acc, ciField)
        {
            // Nothing else to do here
        }

        protected override void OnDecodeHeader(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));

            if (data.Length < 2)
                throw new ArgumentOutOfRangeException(nameof(data));

            // A mismatch throws before Acc is assigned, so a rejected header leaves Acc unchanged.
            if (data[0] != (byte)this.CiField)
                throw new ArgumentException("Invalid CiField", nameof(data));

            this.Acc = data[1];
        }

        /// <summary>
        /// Returns 2, the index just past the two header bytes that OnDecodeHeader reads.
        /// </summary>
        protected override int EncryptionStartIndex
        {
            get { return 2; }
        }
    }
}
