/*
 * Header for CI 0xB7 that only reports its CI. Both OnDecode and OnEncode throw
 * NotSupportedException, which the base class catches. As a result the constructor leaves HasError
 * true and every Decode returns null, and RetransmitterManager checks for that null.
 */
using AT.Communication.Protocols.Wmbus.Data;
using System;
using System.Collections.Generic;

namespace AT.Communication.Devices.Wmbus.Retransmitters.Data.Header.HeaderB7
{
    /// <summary>
    /// Manufacturer data header
    /// </summary>
    public class HeaderB7 : RetransmitterHeaderBase
    {
        #region Properties

        public override CiFieldTypes CiField
        {
            get
            {
                return CiFieldTypes.ManufacturerSpecyfic_0xB7;
            }
        }

        /// <summary>
        /// rdLength
        /// </summary>
        public override byte RdLength { get; set; }
        #endregion

        #region Contructors

        /// <summary>
        /// Decode fails at once here, so a new instance always has Exception set.
        /// </summary>
        public HeaderB7(byte[] data)
        {
            Decode(data);
        }

        #endregion

        #region Methods

        protected override List<IRetransmitterData> OnDecode(byte[] encodedData)
        {
            throw new NotSupportedException();
        }

        protected override byte[] OnEncode()
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
