/*
 * Read-only register 0x33 decodes three bytes of voltage measurements from a manufacturer-specific
 * 24-bit integer. The first byte gives a correction value, and the second and third give voltage
 * levels before and after transmission. Encoding throws NotSupportedException, and GetParameters
 * turns the decoded levels into three Numeric parameters in volts.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
    /// <summary>
    /// Параметры измерений напряжения
    /// (Voltage=1) 
    /// </summary>
    public class Voltage : WmbusRegister<Data.Voltage>
    {
        #region Ctor
        internal Voltage() { }
        #endregion

        #region Overrides of WmbusRegister<Data.Voltage>
        internal override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_24_BIT_INTEGER; }
        }

        /// <summary>
        /// Номер регистра
        /// (dec)
        /// </summary>
        public override byte Number
        {
            get { return 0x33; }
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
        public override Data.Voltage OnDecode(Parameter parameter)
        {
            var data = parameter.Data;
            // The correction is computed in decimal as 3 × (byte + 1536) / 4096. A byte of 0 gives
            // 1.125, and a byte of 255 gives 5373 / 4096, about 1.3118.
            var correction = 3 * (data[0] + 1536.0M) / 4096.0M;

            // These are integer divisions of 256 by the raw byte, so fractions are truncated: 2
            // gives 128, 3 gives 85, and any byte above 128 gives 1. A zero byte throws
            // DivideByZeroException, so levels range from 1 to 256.
            var levelBeforeSending = 256 / data[1];
            var levelAfterSending = 256 / data[2];

            return new Data.Voltage
                       {
                           VoltageCorrection = correction,
                           LevelOfVoltageBeforeTransmission = levelBeforeSending,
                           LevelOfVoltageAfterTransmission = levelAfterSending
                       };
        }

        protected override byte[] OnEncode(Data.Voltage value)
        {
            throw new NotSupportedException();
        }

        internal override bool HasInstantReadParameters
        {
            get { return true; }
        }

        public override ParameterBase[] GetParameters()
        {
            // The before-transmission level feeds VoltageBeforeFrameSent, and the
            // after-transmission level feeds both Voltage and VoltageAfterFrameSent. Each entry
            // carries unit V and a null third argument.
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
