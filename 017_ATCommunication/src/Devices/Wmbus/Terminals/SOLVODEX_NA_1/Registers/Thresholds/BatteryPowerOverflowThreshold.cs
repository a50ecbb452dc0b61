/*
 * Converts a writable 16-bit battery power overflow register between its raw count and an energy
 * figure. The conversion multiplies by 466.03 and divides by 1000. OnDecode turns the raw
 * DataValue into energy, and OnEncode turns energy back into a raw count before writing it into
 * Parameter. MinValue and MaxValue (500 to 3000) bound the energy figure, not the raw count.
 */
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils.Conversion;
using Apt.Utils;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Thresholds
{

    public class BatteryPowerOverflowThreshold : WmbusRegisterUInt16
    {
        internal BatteryPowerOverflowThreshold()
        {
        }

        internal override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_16_BIT_INTEGER; }
        }

        public override byte Number
        {
            get { return 0x5C; }
        }

        /// <summary>
        /// Scale between one raw register count and 1000 energy units, used in both directions.
        /// </summary>
        private const decimal Multiplier = 466.03m;

        public override bool CanBeSaved
        {
            get { return true; }
        }

        public override bool CanBeRead
        {
            get { return true; }
        }

        public override bool CanBeReset
        {
            get { return false; }
        }

        /// <summary>
        /// The decoded value is already energy, so callers see the scaled figure, not the raw
        /// count.
        /// </summary>
        public override ushort OnDecode(Parameter parameter)
        {
            return CalculateEnergy((ushort)parameter.DataValue);
        }

        /// <summary>
        /// Converts energy back to a raw count first, then lets Parameter encode that count and
        /// returns its bytes.
        /// </summary>
        protected override byte[] OnEncode(ushort value)
        {
            var data = CalculateRegister(value);
            Parameter.Encode(data);
            return Parameter.Data;

        }

        #region MinValue

        public override ushort MinValue
        {
            get { return 500; }
        }

        #endregion

        #region MaxValue

        public override ushort MaxValue
        {
            get { return 3000; }
        }

        #endregion

        /// <summary>
        /// Multiplies, divides by 1000, then rounds to a whole number. For example, a raw 1000
        /// gives 466.03 * 1000 / 1000 = 466.03, which rounds to 466.
        /// </summary>
        public ushort CalculateEnergy(ushort value)
        {

            return (ushort)MathExtensions.Round((((Multiplier * value) / 1000)), 0);
        }

        /// <summary>
        /// The cast truncates rather than rounds. For example, 500 gives 500000 / 466.03 = 1072.9,
        /// stored as 1072, which decodes back to 500. The top value 3000 maps to about 6437.
        /// </summary>
        public ushort CalculateRegister(ushort energy)
        {
            return (ushort)((energy * 1000) / Multiplier);
        }


    }
}
