/*
 * Shared header handling for NORTAREN answer frames. Decoding checks that byte 0 matches the CI
 * field the answer was built with and takes Acc from byte 1. The encryption start index of 2 keeps
 * those two header bytes ahead of the encrypted part.
 */
using System;

using AT.Communication.Protocols.NORTAREN.Answers.Interfaces;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Prototypes;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.NORTAREN.Answers.Bases
{
    public abstract class AnswerBase : ManufacturerSpecificAppDataBase
    {
        protected AnswerBase(CryptoEngineBase cryptoEngine, 
            byte[] cryptographicKey,
            Address address,
            byte acc,
            CiFieldTypes ciField)
            : base(cryptoEngine, cryptographicKey, address, acc, ciField)
        { }



        #region ManufacturerSpecificAppDataBase

        /// <summary>
        /// Throws on null or on fewer than two bytes before reading any byte. A CI byte other than
        /// this answer's CiField throws ArgumentException and leaves Acc unchanged.
        /// </summary>
        protected override void OnDecodeHeader(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            if (data.Length < 2)
            {
                throw new ArgumentOutOfRangeException("data");
            }

            if (data[0] != (byte)this.CiField)
            {
                throw new ArgumentException("Invalid CiField", "data");
            }

            this.Acc = data[1];
        }

        protected override int EncryptionStartIndex
        {
            get
            {
                return 2;
            }
        }

        #endregion ManufacturerSpecificAppDataBase
    }
}
