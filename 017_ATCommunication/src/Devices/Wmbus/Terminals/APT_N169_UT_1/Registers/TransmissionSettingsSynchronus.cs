/*
 * Read-only register 0x20 reports, as a TimeSpan, the period of nominal data transmissions: a
 * 16-bit value tagged with the minutes-based VIF. Decoding scales the raw count by the VIB
 * multiplier, and encoding is not supported. GetParameters publishes the decoded Value as a Period
 * parameter of type SynchronusTransmissionPeriod.
 */
using System;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils.Conversion;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
    public class TransmissionSettingsSynchronus : WmbusRegister<TimeSpan>
    {
        #region Ctor
        internal TransmissionSettingsSynchronus() { }
        #endregion

        #region Overrides of WmbusRegister<TimeSpan>
        internal override AT.Communication.Protocols.Wmbus.Data.Units Unit
        {
            get { return AT.Communication.Protocols.Wmbus.Data.Units.TimeMinutes; }
        }

        internal override AT.Communication.Protocols.Wmbus.Data.ValueTypes ValueType
        {
            get { return AT.Communication.Protocols.Wmbus.Data.ValueTypes.PeriodOfNominalDataTransmission; }
        }

        /// <summary>
        /// Two data bytes are expected, matching the single ToUInt16 read at offset 0 in OnDecode.
        /// </summary>
        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_16_BIT_INTEGER; }
        }

        internal override VIF_CODES VifCode
        {
            get { return Communication.Protocols.Wmbus.Parameters.VIF_CODES.VIF_FD_PERIOD_OF_NOMINAL_DATA_TRANSMISSIONS_MIN; }
        }

        /// <summary>
        /// Номер регистра
        /// (dec)
        /// </summary>
        public override byte Number
        {
            get { return 0x20; }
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
        public override TimeSpan OnDecode(Parameter parameter)
        {
            // The 16-bit count at offset 0 is multiplied by VIB.Multiplier and taken as minutes.
            // For example, a raw 60 with multiplier 1 gives a TimeSpan of one hour, and with
            // multiplier 10 gives ten hours.
            return TimeSpan.FromMinutes((Double)(BitConverterExtension.ToUInt16(parameter.Data, 0, true) * parameter.VIB.Multiplier));
        }

        protected override byte[] OnEncode(TimeSpan value)
        {
            // The register cannot be written, so any encode attempt throws NotSupportedException.
            throw new NotSupportedException();
        }

        internal override bool HasInstantReadParameters
        {
            get { return true; }
        }

        public override ParameterBase[] GetParameters()
        {
            // The returned array always has exactly one element, built from the current Value.
            return new ParameterBase[] { new Period(AT.Models.Parameters.Types.SynchronusTransmissionPeriod, Value) };
        }
        #endregion
    }
}
