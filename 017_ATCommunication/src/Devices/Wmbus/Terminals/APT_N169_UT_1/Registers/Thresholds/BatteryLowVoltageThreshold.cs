/*
 * Low-voltage thresholds held as two bytes: the first is the voltage before transmission and the
 * second the voltage after it. Each byte stores 318.464 divided by the voltage, so both decoding
 * and encoding divide the constant by their input. Volts are rounded to three decimals and the
 * byte to a whole number. Encoding builds the two bytes directly instead of going through
 * Parameter, and GetParameters reports both voltages in volts under the same parameter type.
 */
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Thresholds
{
    public class BatteryLowVoltageThreshold : AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.WmbusRegister<AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data.LowVoltageThresholds>
    {
         /// <summary>
         /// Constant of the reciprocal mapping: voltage = 318.464 / raw byte.
         /// </summary>
         private const decimal Multiplier = 318.464M;

        public override bool IsEnergyProfile
        {
            get { return true; }
        }

        internal BatteryLowVoltageThreshold() { }

        #region RegisterBase members

        internal override AT.Communication.Protocols.Wmbus.Parameters.DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_16_BIT_INTEGER; }
        }

        internal override AT.Communication.Protocols.Wmbus.Parameters.VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }

        public override byte Number
        {
            get { return 73; }
        }

        #endregion

        #region ResetableRegister Members

        public override bool IsReadOnly
        {
            get { return !CanBeSaved && !CanBeReset; }
        }

        #endregion

        #region SavableRegister Members

        public override bool CanBeSaved
        {
            get { return true; }
        }

        #endregion

        #region ReadableRegister Members

        public override bool CanBeRead
        {
            get { return true; }
        }

        public override bool CanBeReset
        {
            get { return false; }
        }

        #endregion

        #region Overrides
        public decimal CalculateValue(byte registerValue)
        {
            // Raw 100 gives 3.18464, which rounds to 3.185; raw 0 throws DivideByZeroException.
            return MathExtensions.Round(Multiplier/registerValue, 3);
        }

        public byte CalculateRegisterValue(decimal value)
        {
            // 3.2 V gives 99.52, which rounds to 100. A voltage of 0 throws DivideByZeroException,
            // and voltages below about 1.247 give more than 255, so the cast throws
            // OverflowException.
            return (byte)MathExtensions.Round(Multiplier/ value, 0);
        }

        public override AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data.LowVoltageThresholds OnDecode(AT.Communication.Protocols.Wmbus.Parameters.Parameter parameter)
        {
            // At least two data bytes are needed; a shorter array throws IndexOutOfRangeException.
            var bytes = parameter.Data;
            decimal value1 = CalculateValue(bytes[0]);
            decimal value2 = CalculateValue(bytes[1]);

            return new LowVoltageThresholds
            {
                VoltageBeforeTransmission = value1,
                VoltageAfterTransmission = value2
            };
        }

        protected override byte[] OnEncode(AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data.LowVoltageThresholds value)
        {
            byte val1 = CalculateRegisterValue(value.VoltageBeforeTransmission);
            byte val2 = CalculateRegisterValue(value.VoltageAfterTransmission);

            return new byte[] { val1, val2 };
        }

        #endregion


        internal override bool HasInstantReadParameters
        {
            get { return true; }
        }

        public override ParameterBase[] GetParameters()
        {
            // Both entries use BatteryLowVoltageLimits, so only their order tells them apart: the
            // before-transmission voltage comes first and the after-transmission voltage second.
            return new ParameterBase[] {    new Numeric(AT.Models.Parameters.Types.BatteryLowVoltageLimits,  Value.VoltageBeforeTransmission, null, AT.Models.Parameters.Units.V, null),
                                            new Numeric(AT.Models.Parameters.Types.BatteryLowVoltageLimits,  Value.VoltageAfterTransmission, null, AT.Models.Parameters.Units.V, null)};
        }
    }
}
