/*
 * A writable and savable register that holds a maximum byte and a minimum byte for each of three
 * detectors. The six bytes are packed into a 48-bit manufacturer-specific field.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    /// <summary>
    /// Detector ranges (register 0x1A): for each of the three detectors its maximum, then its minimum.
    /// </summary>
    public class AdcRange : WmbusRegister<Data.AdcRange>
    {
        internal AdcRange() { }

        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; } }
        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_48_BIT_INTEGER; } }
        public override byte Number { get { return RegisterCodes.AdcRange; } }
        public override bool IsReadOnly { get { return false; } }
        public override bool CanBeSaved { get { return true; } }
        public override bool CanBeRead { get { return true; } }
        public override bool CanBeReset { get { return false; } }

        /// <summary>
        /// The bytes go in pairs of maximum then minimum: bytes 0 and 1 are detector 1, bytes 2 and
        /// 3 detector 2, and bytes 4 and 5 detector 3.
        /// </summary>
        public override Data.AdcRange OnDecode(Parameter parameter)
        {
            var data = parameter.Data;
            return new Data.AdcRange
            {
                Det1Max = data[0],
                Det1Min = data[1],
                Det2Max = data[2],
                Det2Min = data[3],
                Det3Max = data[4],
                Det3Min = data[5]
            };
        }

        protected override byte[] OnEncode(Data.AdcRange value)
        {
            // A null value is rejected, since every one of its six fields is read.
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            // The bytes follow the same order OnDecode reads them in. They are loaded into the
            // shared Parameter through its Decode method, and Parameter.Data is returned as the
            // encoded value.
            Parameter.Decode(new[] { value.Det1Max, value.Det1Min, value.Det2Max, value.Det2Min, value.Det3Max, value.Det3Min });
            return Parameter.Data;
        }
    }
}
