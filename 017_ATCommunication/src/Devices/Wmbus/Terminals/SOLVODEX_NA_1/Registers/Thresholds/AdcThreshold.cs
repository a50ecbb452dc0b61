/*
 * Exposes manufacturer-specific register 0x19 as three detector threshold bytes read from a 24-bit
 * field. The register can be read but not saved or reset. Decoding copies each raw byte into its
 * own field with no scaling. Encoding is not supported, so the value can only come from a device
 * read.
 */
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Parameters.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Models.Parameters;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Thresholds
{

    public class AdcThreshold : WmbusRegister<Data.AdcThreshold>
    {
        #region Overrides

        internal override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }

        }

        internal override DataFieldTypes Type
        {
            // Three bytes wide, one byte for each of Det1, Det2 and Det3.
            get { return DataFieldTypes.DIF_24_BIT_INTEGER; }
        }

        public override byte Number
        {
            get { return 0x19; }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override bool CanBeSaved
        {
            get { return false; }
        }

        public override bool CanBeRead
        {
            get { return true; }
        }

        public override bool CanBeReset
        {
            get { return false; }
        }


        #endregion


        #region Constructors

        internal AdcThreshold()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Byte 0 goes to Det1, byte 1 to Det2 and byte 2 to Det3, each taken as a raw value. The
        /// parameter data needs at least three bytes, or indexing throws.
        /// </summary>
        public override Data.AdcThreshold OnDecode(Parameter parameter)
        {
            return new Data.AdcThreshold()
            {
                Det1 = parameter.Data[0],
                Det2 = parameter.Data[1],
                Det3 = parameter.Data[2],
            };
        }

        /// <summary>
        /// The register is read-only, so any attempt to encode a value ends here with
        /// NotSupportedException.
        /// </summary>
        protected override byte[] OnEncode(Data.AdcThreshold value)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
