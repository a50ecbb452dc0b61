/*
 * Read-only register 0x37 decodes two bytes from a manufacturer-specific 16-bit integer into
 * voltage levels before and after transmission, with no correction value. Encoding throws
 * NotSupportedException, and GetParameters reports the two levels as three Numeric parameters in
 * volts.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
    /// <summary>
    /// Параметры измерений напряжения без коррекций
    /// (VoltageWithoutCorrection=1) 
    /// </summary>
    public class VoltageWithoutCorrection : WmbusRegister<Data.VoltageWithoutCorrection>
    {
        #region Ctor
        internal VoltageWithoutCorrection() { }
        #endregion

        #region Overrides of WmbusRegister<Data.VoltageWithoutCorrection>
        internal override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_16_BIT_INTEGER; }
        }
        
        /// <summary>
        /// Номер регистра
        /// (dec)
        /// </summary>
        public override byte Number
        {
            get { return 0x37; }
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
        public override Data.VoltageWithoutCorrection OnDecode(Parameter parameter)
        {
            // Byte 0 is the before-transmission source and byte 1 the after-transmission source,
            // matching the two bytes of a 16-bit field.
            var data = parameter.Data;

            // Each level is 256 divided by the raw byte in integer arithmetic, so levels are whole
            // numbers from 1 to 256. For example, 4 gives 64 and 200 gives 1. A zero byte throws
            // DivideByZeroException, so a register reporting a zero byte cannot be decoded.
            var levelBeforeSending = 256 / data[0];
            var levelAfterSending = 256 / data[1];

            return new Data.VoltageWithoutCorrection
            {
                LevelOfVoltageBeforeTransmission = levelBeforeSending,
                LevelOfVoltageAfterTransmission = levelAfterSending
            };
        }

        protected override byte[] OnEncode(Data.VoltageWithoutCorrection value)
        {
            // The register only reports measurements, so any write attempt fails here.
            throw new NotSupportedException();
        }

        internal override bool HasInstantReadParameters
        {
            get { return true; }
        }

        public override ParameterBase[] GetParameters()
        {
            // The before level becomes VoltageBeforeFrameSent. The after level is reported twice,
            // as Voltage and as VoltageAfterFrameSent, each with unit V and a null third argument.
            return new ParameterBase[]
                       {
                           new Numeric(AT.Models.Parameters.Types.VoltageBeforeFrameSent, this.Value.LevelOfVoltageBeforeTransmission, null, AT.Models.Parameters.Units.V),
                           new Numeric(AT.Models.Parameters.Types.Voltage, this.Value.LevelOfVoltageAfterTransmission, null, AT.Models.Parameters.Units.V),
                           new Numeric(AT.Models.Parameters.Types.VoltageAfterFrameSent, this.Value.LevelOfVoltageAfterTransmission, null, AT.Models.Parameters.Units.V),
                       };
        }
        #endregion
    }
}
