/*
 * Converts read-only register 42, an 8-bit raw value between 0 and 127, into a decimal through a
 * fixed polynomial evaluated in double precision. The result is reported as a single Numeric
 * parameter, and encoding is refused.
 */
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Parameters;
using System;
using AT.Models.Parameters;
using BaseTypes = AT.Models.Parameters.Types;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
    public class FrequencyCalibrationProgramator : WmbusRegisterDecimal
    {
        internal override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_8_BIT_INTEGER; }
        }

        public override byte Number
        {
            get { return 42; }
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

        internal FrequencyCalibrationProgramator()
        {
        }

        public override decimal MinValue
        {
            get { return 0; }
        }

        public override decimal MaxValue
        {
            get { return 127; }
        }

        /// <summary>
        /// Powers of ten used as coefficient scales, computed once.
        /// </summary>
        private static double Pow11 = Math.Pow(10, -11), Pow8 = Math.Pow(10, -8), Pow6 = Math.Pow(10, -6);

        public override decimal OnDecode(Parameter parameter)
        {
            // The powers are built as int products of the raw value, which stay within int range
            // for raw values up to 127.
            int x = (int)parameter.DataValue;
            int x2 = x * x;
            int x3 = x2 * x;
            int x5 = x3 * x;

            // Worked values: raw 0 gives -0.0218; raw 100 gives -0.008 + 0.03 - 0.05 + 0.06 -
            // 0.0218 = 0.0102.
            return 
                (decimal)
                (
                    -8 * Pow11 * x5 +
                    3 * Pow8 * x3 -
                    5 * Pow6 * x2 +
                    0.0006 * x -
                    0.0218
                );
        }

        protected override byte[] OnEncode(decimal value)
        {
            throw new NotSupportedException();
        }

        internal override bool HasInstantReadParameters { get { return true; } }

        public override ParameterBase[] GetParameters()
        {
            return new ParameterBase[]
            {
                new Numeric(BaseTypes.RssiLevel, Value, null, Units.HZ),
            };
        }
    }
}
