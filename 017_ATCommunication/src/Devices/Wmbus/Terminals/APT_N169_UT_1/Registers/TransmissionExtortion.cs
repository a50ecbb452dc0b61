/*
 * Register 0x2B holds a set of device event types packed into a 16-bit manufacturer-specific
 * integer. Decoding expands the number into EventCodes with EnumExtensionT, then maps each code to
 * a Types value through DeviceEvents.EventCodesToTypesMap.Forward. Encoding goes the other way: it
 * maps each type back through Reverse and packs the codes into a UInt16. ValidateOnEncode allows
 * only the four types listed in AvailableEvents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Models.Events;
using Apt.Utils;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
    public class TransmissionExtortion : WmbusRegister<List<Types>>
    {
        #region Properties
        public IEnumerable<Types> AvailableEvents
        {
            // A new list is built on every call, so the allowed set is fixed here and cannot be
            // altered through a previously returned instance.
            get { return new List<Types> { Types.SnifferModeActive, Types.ExternalExtortion, Types.ExternalRecordsDumpingActive, Types.RadioMeasuringMode }; }
        }
        #endregion

        #region Overrides of WmbusRegisterBase
        internal override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_16_BIT_INTEGER; }
        }
        #endregion

        #region Overrides of RegisterBase
        /// <summary>
        /// Номер регистра
        /// (dec)
        /// </summary>
        public override byte Number
        {
            get { return 0x2B; }
        }

        /// <summary>
        /// Является ли регистр только для чтения
        /// </summary>
        public override bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Можно ли сохранять значение регистра в конфигурацию
        /// </summary>
        public override bool CanBeSaved
        {
            get { return true; }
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
        #endregion

        #region Ctor
        internal TransmissionExtortion() { }
        #endregion

        #region Overrides of WmbusRegister<List<Types>>
        /// <summary>
        /// Событие на декодирование значения
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public override List<Types> OnDecode(Parameter parameter)
        {
            // Each code that GetValues yields from the 16-bit value is looked up in the forward
            // map, so the result holds one Types entry per yielded code.
            return Apt.Utils.EnumExtensionT<EventCodes>.GetValues((UInt16)(parameter.DataValue))
                                                      .Select(e => { return DeviceEvents.EventCodesToTypesMap.Forward[e]; })
                                                      .ToList();
        }

        protected override byte[] OnEncode(List<Types> value)
        {
            var result = EnumExtensionT<EventCodes>.ToUInt16(value.Select(e => { return DeviceEvents.EventCodesToTypesMap.Reverse[e]; }).ToList());

            Parameter.Encode(result);

            return Parameter.Data;
        }

        protected override void ValidateOnEncode(List<Types> value)
        {
            // The allowed set is copied into a list once, and each requested type is checked
            // against it. An empty list passes, while any type other than the four in
            // AvailableEvents is rejected by ThrowIfIsOutOfRange.
            var available = new List<Types>(AvailableEvents);
            foreach (var type in value) ValidationUtils.ThrowIfIsOutOfRange(available, type);
        }
        #endregion
    }
}
