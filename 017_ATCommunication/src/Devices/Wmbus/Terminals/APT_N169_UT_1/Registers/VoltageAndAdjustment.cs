/*
 * Read-only register 0x35 decodes a 5-byte variable-length manufacturer-specific field. It holds a
 * radiation power level, a reflected power level, a voltage correction, and voltage levels before
 * and after transmission. The last three bytes are decoded with the same formulas as the Voltage
 * register, shifted by two bytes. Encoding throws NotSupportedException, and GetParameters exposes
 * the voltage levels in volts plus the radiation power level.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
    /// <summary>
    /// Параметры измерений напряжения и включенной регулировки
    /// (VoltageAndAdjustment=1)
    /// </summary>
    public class VoltageAndAdjustment : WmbusRegister<Data.VoltageAndAdjustment>
    {
        #region Ctor 
        internal VoltageAndAdjustment() { }
        #endregion

        #region Overrides of WmbusRegister<Data.VoltageAndAdjustment>
        internal override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_VARIABLE_LENGTH; }
        }

        /// <summary>
        /// Length 5 matches the five bytes read by OnDecode, at indexes 0 through 4.
        /// </summary>
        public override byte Length
        {
            get { return 5; }            
        }

        internal override VariableLengthTypes? VariableLengthType
        {
            get { return VariableLengthTypes.LVAR_BINARY_NUMBER_0_15; }
        }
        
        /// <summary>
        /// Номер регистра
        /// (dec)
        /// </summary>
        public override byte Number
        {
            get { return 0x35; }
        }

        /// <summary>
        /// Является ли регистр только для чтения
        /// </summary>
        public override bool IsReadOnly
        {
            get { return true; }
        }

        /// <summary>
        /// Можно ли сохранять значение регистра в конфигурацию
        /// </summary>
        public override bool CanBeSaved
        {
            get { return false; }
        }

        /// <summary>
        /// Можно ли прочитать данные регистра с устройства
        /// </summary>
        public override bool CanBeRead
        {
            get { return true; }
        }

        /// <summary>
        /// Можно ли сбросить значение в register
        /// </summary>
        public override bool CanBeReset
        {
            get { return false; }
        }

        /// <summary>
        /// Событие на декодирование значения
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public override Data.VoltageAndAdjustment OnDecode(Parameter parameter)
        {
            // Byte layout: 0 is the radiation power level and 1 is the reflected power, both taken
            // as raw bytes; 2 is the correction source; 3 and 4 are the before and after voltage
            // levels.
            var data = (byte[])parameter.DataValue;
            // Computed in decimal as 3 × (byte + 1536) / 4096, so byte 0 gives 1.125 and byte 128
            // gives 4992 / 4096 = 1.21875.
            var correction = 3 * (data[2] + 1536.0M) / 4096.0M;

            // Integer division of 256 by the raw byte truncates: 5 gives 51 and 129 gives 1. A
            // zero byte throws DivideByZeroException before any value is returned.
            var levelBeforeSending = 256 / data[3];
            var levelAfterSending = 256 / data[4];

            return new Data.VoltageAndAdjustment
                       {
                           PowerLevelOfRadiation = data[0],
                           LevelOfReflectedPower = data[1],
                           LevelOfVoltageBeforeTransmission = levelBeforeSending,
                           LevelOfVoltageAfterTransmission = levelAfterSending,
                           VoltageCorrection = correction
                       };
        }

        protected override byte[] OnEncode(Data.VoltageAndAdjustment value)
        {
            throw new NotSupportedException();
        }

        internal override bool HasInstantReadParameters
        {
            get { return true; }
        }

        public override ParameterBase[] GetParameters()
        {
            // Voltage and VoltageAfterFrameSent both come from the after-transmission level.
            // PowerLevelDim is the raw radiation power byte, created without a unit argument.
            return new ParameterBase[] 
            {
                new Numeric(AT.Models.Parameters.Types.VoltageBeforeFrameSent, this.Value.LevelOfVoltageBeforeTransmission, null, AT.Models.Parameters.Units.V),
                new Numeric(AT.Models.Parameters.Types.Voltage, this.Value.LevelOfVoltageAfterTransmission, null, AT.Models.Parameters.Units.V),
                new Numeric(AT.Models.Parameters.Types.VoltageAfterFrameSent, this.Value.LevelOfVoltageAfterTransmission, null, AT.Models.Parameters.Units.V),
                new Numeric(AT.Models.Parameters.Types.PowerLevelDim, this.Value.PowerLevelOfRadiation),
            };
        }
        #endregion
    }
}
