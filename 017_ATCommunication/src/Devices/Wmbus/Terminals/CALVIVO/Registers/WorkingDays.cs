/*
 * Exposes a read-only 16-bit operating-time register in days, Number 48, that can be read but not
 * saved or reset. OnDecode scales the raw word by the record's VIB multiplier. OnEncode reverses
 * that scaling and re-decodes the resulting bytes into Parameter. GetParameters turns the current
 * Value into a Period of whole days.
 */
using System;
using System.Text;
using Apt.Utils.Conversion;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Records;
using AT.Models.Parameters;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    public class WorkingDays : WmbusRegisterUInt16
    {
        internal WorkingDays() { }

        internal override Units Unit { get { return Units.TimeDays; } }

        internal override ValueTypes ValueType { get { return ValueTypes.OperatingTime; } }

        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_16_BIT_INTEGER; } }

        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_OPERATING_TIME_DAYS; } }

        public override byte Number { get { return 48; } }

        public override bool IsReadOnly { get { return true; } }

        public override UInt16 MinValue { get { return 0; } }

        /// <summary>
        /// The value range is 0 to 32767.
        /// </summary>
        public override UInt16 MaxValue { get { return 32767; } }

        public override bool CanBeSaved { get { return false; } }

        public override bool CanBeRead { get { return true; } }

        public override bool CanBeReset { get { return false; } }

        public override ParameterBase[] GetParameters()
        {
            // The stored count of days becomes a TimeSpan, so a Value of 365 yields a Period of
            // 365 days.
            return new ParameterBase[]
			{
				new Period (Types.OperatingTime, TimeSpan.FromDays((double)Value), null)
			};
        }

        internal override bool HasInstantReadParameters { get { return true; } }


        public override ushort OnDecode(AT.Communication.Protocols.Wmbus.Parameters.Parameter parameter)
        {
            // The raw word is multiplied as a decimal and then cast back to UInt16. For example,
            // raw 100 with multiplier 10 gives 1000. The decimal-to-UInt16 cast truncates
            // fractions and throws OverflowException for results above 65535.
            return (UInt16)((decimal)parameter.Data.ToUInt16(0, true) * parameter.VIB.Multiplier);
        }

        protected override byte[] OnEncode(ushort value)
        {
            // Dividing by the multiplier and truncating loses any remainder. For example, 25 with
            // multiplier 10 becomes 2, which decodes back to 20.
            byte[] b = ((UInt16)((decimal)value / Parameter.VIB.Multiplier)).GetBytes(true);
            // Parameter.Data is returned only after Decode has taken in the new bytes.
            Parameter.Decode(b);
            return Parameter.Data;
        }
    }
}
