/*
 * Keeps the last known state of one device: register objects addressed by field number and event
 * objects addressed by reset-event code. Incoming protocol data is copied into locally owned
 * objects rather than stored as received. SetRegister looks up or creates the local register
 * through CreateRegister, then either re-encodes its value or decodes its raw bytes. SetEventFlags
 * translates an event code to a reset-event code and updates the flags on the event from
 * GetOrCreateEvent. SetEvent alone stores a received event object itself. Callers read
 * StoredEvents as a snapshot and get a twelve-slot pulse-reading array that this class only
 * allocates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Protocols.APT_WMBUS_NA_1;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Data.Events;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using TimeZone = AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.TimeZone;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1
{
    public class RegistersCollection : RegistersCollectionDictionary
    {
        /// <summary>
        /// Created on first access and then reused, so every caller of UnsupportedRegisters shares
        /// one instance for the life of this collection.
        /// </summary>
        private UnsupportedRegisters _unsupportedRegisters;
        public override UnsupportedRegisters UnsupportedRegisters => _unsupportedRegisters ?? (_unsupportedRegisters = new UnsupportedRegisters());

        /// <summary>
        /// Holds at most one event per reset-event code. Entries are filled on demand by
        /// GetOrCreateEvent and replaced wholesale by SetEvent, and a stored value is never null.
        /// </summary>
        private readonly Dictionary<ResetEventsCodes, EventBase> _storedEvents = new Dictionary<ResetEventsCodes, EventBase>();

        /// <summary>
        /// Allocated on first read as twelve empty slots. Every element starts as null, and this
        /// class never fills or resizes it, so callers must write entries themselves and check for
        /// nulls.
        /// </summary>
        private ReadingEntry[] _storedReadNumbersOfPulses;
        public ReadingEntry[] StoredReadNumbersOfPulses => _storedReadNumbersOfPulses ?? (_storedReadNumbersOfPulses = new ReadingEntry[12]);
        /// <summary>
        /// Builds a fresh array on each read, so later changes to the dictionary are not reflected
        /// in an array already returned. Its order follows the dictionary's enumeration order
        /// rather than any order of codes.
        /// </summary>
        public EventBase[] StoredEvents => _storedEvents.Values.ToArray();

        /// <summary>
        /// Returns the cached event for the code, or builds the matching event type, caches it and
        /// returns it. A code without a case returns null and caches nothing, so repeated calls
        /// with that code keep returning null.
        /// </summary>
        public EventBase GetOrCreateEvent(ResetEventsCodes eventCode)
        {
            EventBase result;
            if (_storedEvents.TryGetValue(eventCode, out result))
                return result;

            // Each case maps one code to its own event class. The IncorrectTemperature code is
            // served by IncorrectWorkTimeTemperature, so the class names do not all match the code
            // names.
            switch (eventCode)
            {
                case ResetEventsCodes.MinimumFlow:
                    result = new MinimumFlowEvent();
                    break;
                case ResetEventsCodes.MaximumFlow:
                    result = new MaximumFlow();
                    break;
                case ResetEventsCodes.ReverseFlow:
                    result = new ReverseFlow();
                    break;
                case ResetEventsCodes.MeasurementWithoutChange:
                    result = new MeasurementWithoutChange();
                    break;
                case ResetEventsCodes.Leakage:
                    result = new Leakage();
                    break;
                case ResetEventsCodes.DeviceRemoved:
                    result = new DeviceRemoved();
                    break;
                case ResetEventsCodes.MagneticField:
                    result = new MagneticField();
                    break;
                case ResetEventsCodes.BatteryPowerOverflow:
                    result = new BatteryPowerOverflow();
                    break;
                case ResetEventsCodes.MaximumSpeedRotationExceeded:
                    result = new MaximumSpeedRotationExceeded();
                    break;
                case ResetEventsCodes.IncorrectTemperature:
                    result = new IncorrectWorkTimeTemperature();
                    break;
                case ResetEventsCodes.DeviceAccessError:
                    result = new DeviceAccessError();
                    break;
                case ResetEventsCodes.ProcessorReset:
                    result = new ProcessorReset();
                    break;
                case ResetEventsCodes.ProgramError:
                    result = new ProgramError();
                    break;
                case ResetEventsCodes.TipError:
                    result = new TipError();
                    break;
                case ResetEventsCodes.LowBatteryVoltage:
                    result = new LowBatteryVoltage();
                    break;
                // Unknown codes leave the dictionary untouched; callers that pass arbitrary codes
                // must handle the null.
                default:
                    return null;
            }
            // Caching uses the new event's own Id rather than eventCode. The next lookup for
            // eventCode only hits the cache when the event class reports that same code as its Id.
            _storedEvents[result.Id] = result;
            return result;
        }

        /// <summary>
        /// Adds the event or overwrites any stored event with the same Id, dropping the flag state
        /// held by the previous object. A null argument throws when Id is read.
        /// </summary>
        internal void SetEvent(EventBase receivedEvent)
        {
            _storedEvents[receivedEvent.Id] = receivedEvent;
        }
        /// <summary>
        /// Updates only the flags that were supplied. A null argument leaves that flag as it was,
        /// so a message carrying only the current flag does not erase an earlier stored flag.
        /// </summary>
        internal void SetEventFlags(EventCodes key, IsCurrentFlagSet isCurrentFlagSet, IsStoredFlagSet isStoredFlagSet)
        {
            ResetEventsCodes eventId;
            // Translates the message's event code into the reset-event code used as the dictionary
            // key. For example, LowBatteryState is stored under LowBatteryVoltage.
            switch (key)
            {
                case EventCodes.MinimumFlow:
                    eventId = ResetEventsCodes.MinimumFlow;
                    break;
                case EventCodes.MaximumFlow:
                    eventId = ResetEventsCodes.MaximumFlow;
                    break;
                case EventCodes.MeasurementWithoutChange:
                    eventId = ResetEventsCodes.MeasurementWithoutChange;
                    break;
                case EventCodes.Leakage:
                    eventId = ResetEventsCodes.Leakage;
                    break;
                case EventCodes.DeviceRemoved:
                    eventId = ResetEventsCodes.DeviceRemoved;
                    break;
                case EventCodes.MagneticField:
                    eventId = ResetEventsCodes.MagneticField;
                    break;
                case EventCodes.LowBatteryState:
                    eventId = ResetEventsCodes.LowBatteryVoltage;
                    break;
                case EventCodes.ReverseFlow:
                    eventId = ResetEventsCodes.ReverseFlow;
                    break;
                case EventCodes.BatteryPowerOverflow:
                    eventId = ResetEventsCodes.BatteryPowerOverflow;
                    break;
                case EventCodes.IncorrectTemperature:
                    eventId = ResetEventsCodes.IncorrectTemperature;
                    break;
                case EventCodes.DeviceAccessError:
                    eventId = ResetEventsCodes.DeviceAccessError;
                    break;
                // MaximumSpeedRotationExceeded has no mapping here and falls into default. Flags
                // for it and for unknown codes are silently ignored, even though GetOrCreateEvent
                // could build that event.
                case EventCodes.MaximumSpeedRotationExceeded:
                default:
                    return;
            }
            // Every code that reaches this line has a case in GetOrCreateEvent, so the result is
            // not null and the dereferences below are reached with a real event.
            var receivedEvent = GetOrCreateEvent(eventId);
            if (isCurrentFlagSet != null)
            {
                // Writes the received value into the event's own flag field, then decodes that
                // field from the Data it now holds. Both steps run on the local object, so the
                // received flag object is not retained.
                receivedEvent.IsCurrentFlagSet.Encode(isCurrentFlagSet.Value);
                receivedEvent.IsCurrentFlagSet.Decode(receivedEvent.IsCurrentFlagSet.Data);
            }
            if (isStoredFlagSet != null)
            {
                // Applies the same encode-then-decode sequence to the stored flag, independently
                // of the current flag.
                receivedEvent.IsStoredFlagSet.Encode(isStoredFlagSet.Value);
                receivedEvent.IsStoredFlagSet.Decode(receivedEvent.IsStoredFlagSet.Data);
            }
        }

        /// <summary>
        /// Copies a received register into the locally owned register with the same number instead
        /// of keeping the received instance. Later reads therefore always go through objects
        /// created by CreateRegister.
        /// </summary>
        internal void SetRegister(IRegister receivedRegister)
        {
            // The register is looked up or created by number, with creation going through the
            // CreateRegister override below.
            var register = GetOrCreateRegister(receivedRegister.Number);
            // Register number 2 is copied by value through Encode rather than by decoding raw
            // bytes. Both the local and the received object are cast to VPerRev, so either being
            // another type throws InvalidCastException.
            if (receivedRegister.Number == 2)
            {
                ((VPerRev)register).Encode(((VPerRev)receivedRegister).Value);
            }
            else
            {
                var data = receivedRegister.Data;
                // Converts the register's Length, treated as a bit count, into whole bytes.
                // Decimal division avoids integer truncation, so a Length of 12 gives 12 / 8 =
                // 1.5, which rounds up to 2.
                var len = Math.Ceiling(register.Length / 8m);
                // Only short data is padded; data longer than the register needs is passed on
                // unchanged.
                if (data.Length < len)
                {
                    // Zero-pads the local array at its end up to the register's byte size. For
                    // example, one received byte for a 12-bit register becomes two bytes, with the
                    // second byte 0. Array.Resize rebinds only the local variable, so the array
                    // behind receivedRegister.Data is not altered.
                    Array.Resize(ref data, (int)len);
                }
                register.Decode(data);
            }
        }

        /// <summary>
        /// Factory that maps a field number to a new, empty register of the matching type. Numbers
        /// without a case return null.
        /// </summary>
        protected override IRegister CreateRegister(byte number)
        {
            switch ((FieldsNumbers)number)
            {
                case FieldsNumbers.NumberOfPulses:
                    return new NumberOfPulses();
                case FieldsNumbers.VPerRev:
                    // VPerRev starts from 0 here; SetRegister later gives it a value through
                    // Encode.
                    return new VPerRev(0);
                case FieldsNumbers.DeviceDateTime:
                    return new DeviceDateTime();
                case FieldsNumbers.SerialNumber:
                    return new SerialNumber();
                case FieldsNumbers.ReadingPeriod:
                    return new ReadingsPeriod();
                case FieldsNumbers.ReadingMonth:
                    return new ReadingMonth();
                case FieldsNumbers.ReadingDayOfMonth:
                    return new ReadingDayOfMonth();
                case FieldsNumbers.ReadingDayOfWeek:
                    return new ReadingDayOfWeek();
                case FieldsNumbers.ReadingHour:
                    return new ReadingHour();
                case FieldsNumbers.AutoResetVolume:
                    return new AutoResetVolume();
                case FieldsNumbers.AutoResetMaxMinFlow:
                    return new AutoResetMaxMinFlow();
                case FieldsNumbers.AutoResetMeasurementWithoutChange:
                    return new AutoResetMeasurementWithoutChange();
                case FieldsNumbers.AutoResetDeviceRemoved:
                    return new AutoResetDeviceRemoved();
                case FieldsNumbers.AutoResetLeakage:
                    return new AutoResetLeakage();
                case FieldsNumbers.AutoResetReverseFlow:
                    return new AutoResetReverseFlow();
                case FieldsNumbers.MinimumFlowThresholdDuration:
                    return new MinimumFlowThresholdDuration();
                case FieldsNumbers.MinimumFlowThreshold:
                    return new MinimumFlowThreshold();
                case FieldsNumbers.MaximumFlowThresholdDuration:
                    return new MaximumFlowThresholdDuration();
                case FieldsNumbers.MaximumFlowThreshold:
                    return new MaximumFlowThreshold();
                case FieldsNumbers.ReverseVolumeThreshold:
                    return new ReverseVolumeThreshold();
                case FieldsNumbers.ReverseFlowThreshold:
                    return new ReverseFlowThreshold();
                case FieldsNumbers.VolumeDuringTheDayThreshold:
                    return new VolumeDuringTheDayThreshold();
                case FieldsNumbers.VolumeDuringPeriodThreshold:
                    return new VolumeDuringPeriodThreshold();
                case FieldsNumbers.MeasurementWithoutChangePeriodThreshold:
                    return new MeasurementWithoutChangePeriodThreshold();
                case FieldsNumbers.LeakageThresholdDuration:
                    return new LeakageThresholdDuration();
                case FieldsNumbers.LeakageThreshold:
                    return new LeakageThreshold();
                case FieldsNumbers.BatteryThreshold:
                    return new BatteryThreshold();
                case FieldsNumbers.TimeZone:
                    return new TimeZone();
                case FieldsNumbers.NumberOfReversePulses:
                    return new NumberOfReversePulses();
                case FieldsNumbers.Flow:
                    return new Flow();
                case FieldsNumbers.BatteryVoltage:
                    return new BatteryVoltage();
                case FieldsNumbers.BatteryEnergy:
                    return new BatteryEnergy();
                case FieldsNumbers.BatteryLevel:
                    return new BatteryLevel();
                case FieldsNumbers.DeviceTemperature:
                    return new DeviceTemperature();
                // One WorkTime class serves all six work-time ranges. The field number passed in
                // is the only thing that tells these instances apart.
                case FieldsNumbers.WorkTime_15_10:
                    return new WorkTime(FieldsNumbers.WorkTime_15_10);
                case FieldsNumbers.WorkTime_10_15:
                    return new WorkTime(FieldsNumbers.WorkTime_10_15);
                case FieldsNumbers.WorkTime_15_25:
                    return new WorkTime(FieldsNumbers.WorkTime_15_25);
                case FieldsNumbers.WorkTime_25_30:
                    return new WorkTime(FieldsNumbers.WorkTime_25_30);
                case FieldsNumbers.WorkTime_30_60:
                    return new WorkTime(FieldsNumbers.WorkTime_30_60);
                case FieldsNumbers.WorkTimeOutOfRange_15_60:
                    return new WorkTime(FieldsNumbers.WorkTimeOutOfRange_15_60);
                // SignalLevel is shared in the same way across the current, minimum, maximum and
                // threshold levels of all three signals, distinguished only by the field number it
                // receives.
                case FieldsNumbers.Signal1Level:
                    return new SignalLevel(FieldsNumbers.Signal1Level);
                case FieldsNumbers.Signal2Level:
                    return new SignalLevel(FieldsNumbers.Signal2Level);
                case FieldsNumbers.Signal3Level:
                    return new SignalLevel(FieldsNumbers.Signal3Level);
                case FieldsNumbers.Signal1MinLevel:
                    return new SignalLevel(FieldsNumbers.Signal1MinLevel);
                case FieldsNumbers.Signal2MinLevel:
                    return new SignalLevel(FieldsNumbers.Signal2MinLevel);
                case FieldsNumbers.Signal3MinLevel:
                    return new SignalLevel(FieldsNumbers.Signal3MinLevel);
                case FieldsNumbers.Signal1MaxLevel:
                    return new SignalLevel(FieldsNumbers.Signal1MaxLevel);
                case FieldsNumbers.Signal2MaxLevel:
                    return new SignalLevel(FieldsNumbers.Signal2MaxLevel);
                case FieldsNumbers.Signal3MaxLevel:
                    return new SignalLevel(FieldsNumbers.Signal3MaxLevel);
                case FieldsNumbers.Signal1ThresholdLevel:
                    return new SignalLevel(FieldsNumbers.Signal1ThresholdLevel);
                case FieldsNumbers.Signal2ThresholdLevel:
                    return new SignalLevel(FieldsNumbers.Signal2ThresholdLevel);
                case FieldsNumbers.Signal3ThresholdLevel:
                    return new SignalLevel(FieldsNumbers.Signal3ThresholdLevel);
                case FieldsNumbers.CurrentTipPosition:
                    return new CurrentTipPosition();
                case FieldsNumbers.PreviousTipPosition:
                    return new PreviousTipPosition();
                case FieldsNumbers.TotalTransmissionsCount:
                    return new TotalTransmissionsCount();
                case FieldsNumbers.TotalSentFrames:
                    return new TotalSentFrames();
                case FieldsNumbers.NumberOfCredits:
                    return new NumberOfCredits();
                case FieldsNumbers.NumberOfListeningCredits:
                    return new NumberOfListeningCredits();
                case FieldsNumbers.FirmwareVersion:
                    return new FirmwareVersion();
                case FieldsNumbers.HardwareVersion:
                    return new HardwareVersion();
                case FieldsNumbers.BootloaderVersion:
                    return new BootloaderVersion();
                case FieldsNumbers.RadioSignalPower:
                    return new RadioSignalPower();
                case FieldsNumbers.RadioNoisePower:
                    return new RadioNoisePower();
                case FieldsNumbers.TheLevelOfTheSignalSystemResonant1:
                    return new TheLevelOfTheSignalSystemResonant1();
                case FieldsNumbers.TheLevelOfTheSignalSystemResonant2:
                    return new TheLevelOfTheSignalSystemResonant2();
                case FieldsNumbers.TheLevelOfTheSignalSystemResonant3:
                    return new TheLevelOfTheSignalSystemResonant3();
                case FieldsNumbers.TheMinimumLevelOfTheSignalSystemResonant1:
                    return new TheMinimumLevelOfTheSignalSystemResonant1();
                case FieldsNumbers.TheMinimumLevelOfTheSignalSystemResonant2:
                    return new TheMinimumLevelOfTheSignalSystemResonant2();
                case FieldsNumbers.TheMinimumLevelOfTheSignalSystemResonant3:
                    return new TheMinimumLevelOfTheSignalSystemResonant3();
                case FieldsNumbers.TheMaximumLevelOfTheSignalSystemResonant1:
                    return new TheMaximumLevelOfTheSignalSystemResonant1();
                case FieldsNumbers.TheMaximumLevelOfTheSignalSystemResonant2:
                    return new TheMaximumLevelOfTheSignalSystemResonant2();
                case FieldsNumbers.TheMaximumLevelOfTheSignalSystemResonant3:
                    return new TheMaximumLevelOfTheSignalSystemResonant3();
                case FieldsNumbers.TheLevelOfRssi:
                    return new TheLevelOfRssi();
                case FieldsNumbers.TheLevelOfAfc:
                    return new TheLevelOfAfc();
                // Field numbers that have no case produce no register.
                default:
                    return null;
            }
        }
    }
}
