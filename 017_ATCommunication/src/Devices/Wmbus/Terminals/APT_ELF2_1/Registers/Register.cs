/*
 * Register for the APT_ELF2_1 terminal whose value is set from outside rather than parsed from
 * bytes. Value scales decimal values by Multiplier on every read, while GetValue returns the
 * stored value unscaled. OnDecode and OnEncode just hand back the current Value and Data. The
 * DeviceErrorFlags register is also the only one with alarm details: SetAlarmDetails turns its
 * bits into current alarm events in an EventsCollection.
 */
using AT.Communication.Devices.Wmbus.Terminals.APT_ELF2_1.Registers.Enums;
using AT.Communication.Registers.Coders;
using Apt.Utils.Conversion;
using AT.Events;
using AT.Models.Events;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_ELF2_1.Registers
{
    /// <summary>
    /// Rejestr
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class Register<T> : Communication.Registers.Register<T>
    {
        #region Fields

        /// <summary>
        /// Unscaled copy of the last value set; GetValue returns it, and it is default(T) until a
        /// value is set.
        /// </summary>
        private T _value;

        #endregion

        #region Properties

        /// <summary>
        /// Read only
        /// </summary>
        public override bool IsReadOnly
        {
            // Every register number is reported as read-only.
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Dlugość wartości rejestru
        /// </summary>
        public override byte Length
        {
            // Both accessors throw NotSupportedException, so nothing may size a buffer from Length
            // on this register.
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        /// <summary>
        /// Numer rejestru
        /// </summary>
        public override byte Number { get; }
        public override T Value
        {
            get
            {
                // Only a decimal T is scaled. Example: a stored 1234.5 with Multiplier 0.001 reads
                // as 1.2345; with the default Multiplier of 1 it reads unchanged. DateTime, UInt16
                // and enum values pass through as they are.
                if (base.Value is decimal)
                    return (T)(object)((decimal)(object)base.Value * Multiplier);

                return base.Value;
            }
            // Writes both the private copy and the base value, so Value (scaled) and GetValue
            // (raw) start from the same number.
            protected set
            {
                _value = value;

                base.Value = value;
            }
        }

        /// <summary>
        /// Czy rejestr ma szczegóły alarmów
        /// </summary>
        internal override bool HasAlarmDetails
        {
            // True only for DeviceErrorFlags, matching the one case SetAlarmDetails handles.
            get
            {
                var code = (RegisterCodes)this.Number;

                switch (code)
                {
                    case RegisterCodes.DeviceErrorFlags:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Scale factor applied only on decimal reads; it is internal, so only this assembly can
        /// change it.
        /// </summary>
        internal decimal Multiplier { get; set; } = 1;

        #endregion

        #region Contructors

        /// <summary>
        /// Number is get-only and set only here, so a register keeps the code it was created with.
        /// </summary>
        internal Register(RegisterCodes registerCode)
        {
            this.Number = (byte)registerCode;
        }

        #endregion

        #region Methods

        internal T GetValue()
        {
            return _value;
        }

        /// <summary>
        /// For DeviceErrorFlags holding a UInt16, each set flag gets or creates its matching alarm
        /// and marks it as occurred and current. Flags that are clear do not reset alarms already
        /// in the collection. Other register codes, or another T, leave the collection untouched.
        /// </summary>
        internal override void SetAlarmDetails(EventsCollection collection)
        {
            var code = (RegisterCodes)this.Number;

            switch (code)
            {
                case RegisterCodes.DeviceErrorFlags:
                    // CreateRegister builds DeviceErrorFlags as Register<UInt16>, so this test
                    // passes for registers made by RegistersCollection.
                    if (typeof(T) == typeof(UInt16))
                    {
                        // Reads ValueObject rather than the scaled Value. Example: a value with
                        // both MinFlow and MaxFlow set raises EvtLackFlow and MaxFlow, two alarms
                        // in all.
                        var dev = (EventFlagsInParameter)((UInt16)ValueObject);

                        if (dev.HasFlag(EventFlagsInParameter.MinFlow))
                        {
                            var ev = collection.GetOrCreateAlarm(Types.EvtLackFlow, "1");
                            ev.Occurred = true;
                            ev.IsCurrent = true;
                        }

                        if (dev.HasFlag(EventFlagsInParameter.FlowMeterDamaged))
                        {
                            var ev = collection.GetOrCreateAlarm(Types.EvtLackSensorFlowRate, "1");
                            ev.Occurred = true;
                            ev.IsCurrent = true;
                        }

                        if (dev.HasFlag(EventFlagsInParameter.ReturnTemperatureError))
                        {
                            var ev = collection.GetOrCreateAlarm(Types.EvtLackSensorOutTemperature, "1");
                            ev.Occurred = true;
                            ev.IsCurrent = true;
                        }

                        if (dev.HasFlag(EventFlagsInParameter.SupplyTemperatureError))
                        {
                            var ev = collection.GetOrCreateAlarm(Types.EvtLackSensorInTemperature, "1");
                            ev.Occurred = true;
                            ev.IsCurrent = true;
                        }

                        if (dev.HasFlag(EventFlagsInParameter.TemperatureDifferenceError))
                        {
                            var ev = collection.GetOrCreateAlarm(Types.EvtLackDeltaTemperature, "1");
                            ev.Occurred = true;
                            ev.IsCurrent = true;
                        }

                        if (dev.HasFlag(EventFlagsInParameter.MaxFlow))
                        {
                            var ev = collection.GetOrCreateAlarm(Types.MaxFlow, "1");
                            ev.Occurred = true;
                            ev.IsCurrent = true;
                        }

                        if (dev.HasFlag(EventFlagsInParameter.MemoryDamaged))
                        {
                            // This alarm and the others below that pass null as the second
                            // argument are requested differently from the ones that pass "1".
                            var ev = collection.GetOrCreateAlarm(Types.EvtLackDeviceSettingsMemory, null);
                            ev.Occurred = true;
                            ev.IsCurrent = true;
                        }

                        if (dev.HasFlag(EventFlagsInParameter.DayQpOverflow))
                        {
                            var ev = collection.GetOrCreateAlarm(Types.EvtDayMemoryOverflow, "1");
                            ev.Occurred = true;
                            ev.IsCurrent = true;
                        }

                        if (dev.HasFlag(EventFlagsInParameter.YearQpOverflow))
                        {
                            var ev = collection.GetOrCreateAlarm(Types.EvtMonthMemoryOverflow, "1");
                            ev.Occurred = true;
                            ev.IsCurrent = true;
                        }

                        if (dev.HasFlag(EventFlagsInParameter.TooLowTemperatureDifference))
                        {
                            var ev = collection.GetOrCreateAlarm(Types.EvtMinDeltaTemperature, "1");
                            ev.Occurred = true;
                            ev.IsCurrent = true;
                        }

                        if (dev.HasFlag(EventFlagsInParameter.CrcError))
                        {
                            var ev = collection.GetOrCreateAlarm(Types.EvtDeviceCrcError, null);
                            ev.Occurred = true;
                            ev.IsCurrent = true;
                        }

                        if (dev.HasFlag(EventFlagsInParameter.CrcFlashError))
                        {
                            var ev = collection.GetOrCreateAlarm(Types.EvtMeasurementSystemFailure, null);
                            ev.Occurred = true;
                            ev.IsCurrent = true;
                        }

                        if (dev.HasFlag(EventFlagsInParameter.CriticalBatteryVoltage))
                        {
                            var ev = collection.GetOrCreateAlarm(Types.LowBatteryVoltage, null);
                            ev.Occurred = true;
                            ev.IsCurrent = true;
                        }

                        if (dev.HasFlag(EventFlagsInParameter.ProcessorTemperatureExceeded))
                        {
                            var ev = collection.GetOrCreateAlarm(Types.EvtInternalTemperaturAlarm, null);
                            ev.Occurred = true;
                            ev.IsCurrent = true;
                        }

                        if (dev.HasFlag(EventFlagsInParameter.UartLimitExceeded))
                        {
                            var ev = collection.GetOrCreateAlarm(Types.EvtDeviceBusError, null);
                            ev.Occurred = true;
                            ev.IsCurrent = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the current Value, scaled for decimals, and ignores data.
        /// </summary>
        protected override T OnDecode(byte[] data)
        {
            return this.Value;
        }

        /// <summary>
        /// Returns the existing Data bytes and ignores the given value.
        /// </summary>
        protected override byte[] OnEncode(T value)
        {
            return this.Data;
        }
        #endregion
    }
}
