/*
 * Reads three per-byte voltage values from a read-only 24-bit manufacturer-specific field. It
 * turns each byte into a rounded decimal, or null when the byte is zero. GetParameters then
 * reports only the voltages that are present, as battery-voltage parameters in volts.
 */
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Models.Parameters;
using Parameter = AT.Communication.Protocols.Wmbus.Parameters.Parameter;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    public class Voltage : WmbusRegister<VoltageData>
    {
        internal Voltage() { }

        #region Overrides of RegisterBuildInTypeBase<Terminal, Voltage, VoltageData>

        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; } }
        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_24_BIT_INTEGER; } }
        public override byte Number { get { return 49; } }
        public override bool IsReadOnly { get { return true; } }

        #endregion

        #region Overrides of Register

        public override bool CanBeSaved { get { return false; } }
        public override bool CanBeRead { get { return true; } }
        public override bool CanBeReset { get { return false; } }

        #endregion

        #region Overrides of RegisterBase<Terminal,VoltageData>

        public override VoltageData OnDecode(Parameter parameter)
        {
            var rawData = parameter.Data;
            var value = new VoltageData();
           
            // Each byte is decoded on its own, not as one 24-bit number: the value is 313.3
            // divided by the byte, rounded to two places. Example: a raw byte of 100 gives 3.133,
            // which rounds to 3.13. A zero byte gives null, which also avoids dividing by zero.
            value.V1 = rawData[0] != 0 ? (decimal?)(313.3m / rawData[0]).Round(2) : null;
            value.V2 = rawData[1] != 0 ? (decimal?)(313.3m / rawData[1]).Round(2) : null;
            value.V3 = rawData[2] != 0 ? (decimal?)(313.3m / rawData[2]).Round(2) : null;

            return value;
        }

        /// <summary>
        /// Reading .Value on a null voltage throws InvalidOperationException. That exception is
        /// turned into ArgumentOutOfRangeException, so a missing voltage is reported the same way
        /// as an out-of-range one.
        /// </summary>
        protected override void ValidateOnEncode(VoltageData value)
        {
            try
            {
                ValidationUtils.ThrowIfIsOutOfRange(MinValue.V1.Value, MaxValue.V1.Value, value.V1.Value);
                ValidationUtils.ThrowIfIsOutOfRange(MinValue.V2.Value, MaxValue.V2.Value, value.V2.Value);
                ValidationUtils.ThrowIfIsOutOfRange(MinValue.V3.Value, MaxValue.V3.Value, value.V3.Value);
            }
            catch (InvalidOperationException)
            {
                throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Both bound objects are built fresh on each access, with all three voltages set to the
        /// same limit.
        /// </summary>
        public VoltageData MinValue
        {
            get { return new VoltageData {V1 = 0.123m, V2 = 0.123m, V3 = 0.123m }; }
        }

        public VoltageData MaxValue
        {
            get { return new VoltageData { V1 = 10, V2 = 10, V3 = 10 }; }
        }

        protected override byte[] OnEncode(VoltageData value)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// The array holds from zero to three entries, one for each voltage that is not null, in
        /// the order V1, V2, V3.
        /// </summary>
        public override ParameterBase[] GetParameters()
        {
            var ret = new List<ParameterBase>();

            if (Value.V1.HasValue)
            {
                ret.Add(new Numeric(Types.BatteryVoltage1, Value.V1.Value, null, Units.V));
            }
            if (Value.V2.HasValue)
            {
                ret.Add(new Numeric(Types.BatteryVoltage2, Value.V2.Value, null, Units.V));
            }
            if (Value.V3.HasValue)
            {
                ret.Add(new Numeric(Types.BatteryVoltage3, Value.V3.Value, null, Units.V));
            }
            return ret.ToArray();
        }
        internal override bool HasInstantReadParameters { get { return true; } }
        #endregion
    }
}
