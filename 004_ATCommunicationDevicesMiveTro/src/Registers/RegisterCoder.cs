/*
 * Converts between a byte buffer and a list of register objects, where each register is stored as
 * one identifier byte followed by its payload. Decode walks a byte range: it reads an identifier,
 * hands the payload position to DecodeRegister, and DecodeRegister picks the matching type's
 * decoder. The decoded object's DataLength then moves the cursor to the next identifier. Encode
 * does the reverse for each IRegister value: it writes the identifier byte and lets the register
 * write its own payload. The class keeps no state between calls apart from the constant filler
 * byte.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Devices.MiveTro.Data;
using AT.Communication.Devices.MiveTro.Registers.Enums;

using AdcRangeData = AT.Communication.Devices.MiveTro.Data.AdcRange;

namespace AT.Communication.Devices.MiveTro.Registers
{
    /// <summary>
    /// Stateless codec for a register block, so one instance can serve any number of Decode and
    /// Encode calls.
    /// </summary>
    public class RegisterCoder
    {
        /// <summary>
        /// When this value appears where an identifier byte is expected, Decode stops. Encode never
        /// writes it, so a caller that wants the block terminated must add it itself.
        /// </summary>
        private const byte EmptyRegisterFiller = 0x2F;

        /// <summary>
        /// Returns decoded registers in buffer order. The range begins at pointer and spans length
        /// bytes. A length of zero or less gives an empty list, because the loop condition fails at
        /// once. The list is built in full before it is returned, so an exception part-way through
        /// yields no partial result.
        /// </summary>
        public IEnumerable<object> Decode(byte[] sourceArray, int pointer, int length)
        {
            // Only the array and the start position are validated here; length is not checked, and
            // overruns are caught inside the loop instead.
            if (sourceArray == null)
            {
                throw new ArgumentNullException("sourceArray");
            }
            if (pointer < 0)
            {
                throw new ArgumentException("pointer");
            }

            // Collects the decoded registers in the order they occur in the buffer.
            List<Object> objects = new List<object>();

            // Worked example: pointer 10 and length 6 give endPointer 16. The identifier at 10
            // moves the cursor to 11, and a 3-byte payload brings it to 14. The identifier at 14
            // moves it to 15, and a 1-byte payload brings it to 16, where the loop ends.
            int endPointer = pointer + length;
            // Only the position of each identifier byte is compared with endPointer. A payload
            // that starts inside the range is decoded in full even if it reaches past endPointer.
            while (pointer < endPointer)
            {
                // Ensures the identifier byte lies inside the array before it is read, for the
                // case where pointer plus length exceeds the buffer.
                if (pointer >= sourceArray.Length) { throw new ArgumentException("pointer"); }
                Register reg = (Register)sourceArray[pointer];
                pointer++;
                // The filler byte ends decoding before endPointer. The registers read so far are
                // returned, and any bytes after the filler are ignored.
                if (reg == (Register)EmptyRegisterFiller) { break; }
                // Guarantees at least one payload byte exists. The cases in DecodeRegister that
                // index sourceArray[pointer] directly depend on this check.
                if (pointer >= sourceArray.Length) { throw new ArgumentException("pointer"); }
                // DecodeRegister receives the position of the first payload byte and does not move
                // the caller's cursor; the advance happens below.
                IRegister data = DecodeRegister(reg, sourceArray, pointer);
                // A null result means the identifier has no case in DecodeRegister. The payload
                // length of an unknown register cannot be known, so decoding cannot resume and an
                // exception is thrown.
                if (data == null)
                {
                    throw new InvalidOperationException("Unknown register");
                }

                // The cursor advances by the length the decoded object reports. This must equal
                // the number of bytes its decoder consumed, or every later identifier will be read
                // from the wrong position.
                pointer += data.DataLength;

                objects.Add(data);
            }

            return objects;
        }

        /// <summary>
        /// Writes each register as its identifier byte followed by its payload, starting at
        /// pointer. Nothing is returned, so the number of bytes written is the sum of 1 plus
        /// DataLength over all values. If a value fails partway, the registers already written stay
        /// in destination.
        /// </summary>
        public void Encode(IEnumerable<object> values, byte[] destination, int pointer)
        {
            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }
            if (pointer < 0)
            {
                throw new ArgumentException("pointer");
            }

            // Values are written in enumeration order. That order is what Decode reproduces when
            // it reads the same bytes back.
            foreach (object value in values)
            {
                // Values are taken as object so a Decode result can be passed straight back in.
                // Any element that does not implement IRegister stops encoding with an exception.
                IRegister reg = value as IRegister;
                if (reg == null) { throw new InvalidOperationException("Unknown register"); }

                // Only the identifier byte's position is checked here. Whether the payload fits is
                // left to the register's own Encode.
                if (pointer >= destination.Length) { throw new ArgumentException("pointer"); }
                // The identifier is the Register enum value narrowed to one byte, which mirrors
                // the byte-to-Register cast in Decode.
                destination[pointer] = (byte)reg.Register;
                pointer++;

                // The register writes its payload starting just after its identifier byte.
                reg.Encode(destination, pointer);
                // Skips the payload so the next identifier follows it directly, the same layout
                // Decode expects.
                pointer += reg.DataLength;
            }
        }

        /// <summary>
        /// Maps one identifier to its decoder. The identifier has already been consumed, and
        /// pointer is the first payload byte. Multi-byte registers go through their type's static
        /// Decode with the array and position. Single-byte registers read sourceArray[pointer] and
        /// pass that one byte to a constructor or a one-byte Decode. Any identifier without a case
        /// returns null.
        /// </summary>
        private IRegister DecodeRegister(Register regNumber, byte[] sourceArray, int pointer)
        {
            switch (regNumber)
            {
                case Register.Clock3B:
                    return RtcClock3B.Decode(sourceArray, pointer);
                case Register.Clock4B:
                    return RtcClock4B.Decode(sourceArray, pointer);
                case Register.ClockMbus2B:
                    return ClockMbus2B.Decode(sourceArray, pointer);
                case Register.ClockMbus4B:
                    return ClockMbus4B.Decode(sourceArray, pointer);
                case Register.ClockMbus6B:
                    return ClockMbus6B.Decode(sourceArray, pointer);
                case Register.ClockCalibration:
                    return ClockCalibration.Decode(sourceArray, pointer);
                case Register.SettingsNumber:
                    return SettingsNumber.Decode(sourceArray, pointer);
                case Register.MeasurementDeviceFactoryNumber:
                    return MeasurementDeviceFactoryNumber.Decode(sourceArray, pointer);
                case Register.CommunicationDeviceFactoryNumber:
                    return CommunicationDeviceFactoryNumber.Decode(sourceArray, pointer);
                case Register.HardwareVersionNumber:
                    return HardwareVersionNumber.Decode(sourceArray, pointer);
                case Register.FirmwareVersionNumber:
                    return FirmwareVersionNumber.Decode(sourceArray, pointer);
                case Register.CustomerNumber:
                    return CustomerNumber.Decode(sourceArray, pointer);
                case Register.CustomerLocation:
                    return CustomerLocation.Decode(sourceArray, pointer);
                case Register.WaterMeterModel:
                    return WaterMeterModel.Decode(sourceArray, pointer);
                case Register.PowerSupply:
                    return PowerSupply.Decode(sourceArray, pointer);
                case Register.Volume:
                    return Volume.Decode(sourceArray, pointer);
                case Register.ReverseVolume:
                    return ReverseVolume.Decode(sourceArray, pointer);
                case Register.Flow:
                    return Flow.Decode(sourceArray, pointer);
                case Register.FlowMbus:
                    return FlowMbus.Decode(sourceArray, pointer);
                case Register.AverageDurationPeriod:
                    // Single-byte registers index the array directly; the check in Decode ensures
                    // the byte exists.
                    return new AverageDurationPeriod(sourceArray[pointer]);
                case Register.WaterMeter:
                    return WaterMeter.Decode(sourceArray[pointer]);
                case Register.WorkMode:
                    // The byte is cast to the WorkMode enum named with a global-qualified path.
                    // Here WorkMode alone resolves to the register type being constructed, so the
                    // enum needs the full name.
                    return new WorkMode((global::AT.Communication.Devices.MiveTro.Enums.WorkMode)sourceArray[pointer]);
                case Register.RadioExploitationMode:
                    return RadioExploitationProfile.Decode(sourceArray, pointer);
                case Register.Adc:
                    return Adc.Decode(sourceArray, pointer);
                case Register.AdcThreshold:
                    return AdcThreshold.Decode(sourceArray, pointer);
                case Register.AdcRange:
                    // Goes through the AdcRangeData alias declared among the usings, which binds
                    // AdcRange to the type in the Data namespace.
                    return AdcRangeData.Decode(sourceArray, pointer);
                case Register.TipPosition:
                    return TipPosition.Decode(sourceArray[pointer]);
                case Register.RadioFactoryProfile:
                    return RadioFactoryProfile.Decode(sourceArray, pointer);
                case Register.RadioFastAccess:
                    return RadioFastAccess.Decode(sourceArray, pointer);
                case Register.ControlStateConfiguration:
                    return ControlStateConfiguration.Decode(sourceArray[pointer]);
                case Register.PeriodSynchronous:
                    return PeriodSynchronous.Decode(sourceArray, pointer);
                case Register.TransmissionSettings:
                    return TransmissionSettings.Decode(sourceArray, pointer);
                case Register.Schedule:
                    return Schedule.Decode(sourceArray, pointer);
                case Register.Mbus:
                    return Mbus.Decode(sourceArray, pointer);
                case Register.Apa:
                    return Apa.Decode(sourceArray, pointer);
                case Register.ApaDiagnostic:
                    return ApaDiagnostic.Decode(sourceArray, pointer);
                case Register.ApaEvents:
                    return ApaEvents.Decode(sourceArray, pointer);
                case Register.AesKey:
                    return AesKey.Decode(sourceArray, pointer);
                case Register.RFLevel:
                    // The raw byte is passed on unsigned, so it spans 0 to 255.
                    return new RFLevel(sourceArray[pointer]);
                case Register.RFLevelNoise:
                    return new RFLevelNoise(sourceArray[pointer]);
                case Register.Calibration:
                    return Calibration.Decode(sourceArray, pointer);
                case Register.IncorrectCreditsCounter:
                    return new IncorrectCreditsCounter(sourceArray[pointer]);
                case Register.CorrectCreditsCounter:
                    return new CorrectCreditsCounter(sourceArray[pointer]);
                case Register.WorkingDays:
                    return WorkingDays.Decode(sourceArray, pointer);
                case Register.RemainedWorkingDays:
                    return WorkingDaysRemaining.Decode(sourceArray, pointer);
                case Register.Voltage:
                    return Voltage.Decode(sourceArray, pointer);
                case Register.Energy:
                    return Energy.Decode(sourceArray, pointer);
                case Register.EeBootloader:
                    return EeBootloader.Decode(sourceArray, pointer);
                case Register.EeAutotest:
                    return EeAutotest.Decode(sourceArray, pointer);
                case Register.StartDate:
                    return StartDate.Decode(sourceArray, pointer);
                case Register.ProfileDay:
                    return ProfileDay.Decode(sourceArray[pointer]);
                case Register.ProfileSize:
                    return ProfileSize.Decode(sourceArray[pointer]);
                case Register.ProfilePeriod:
                    return new ProfilePeriod(sourceArray[pointer]);
                case Register.EventReset:
                    return EventReset.Decode(sourceArray, pointer);
                case Register.Time:
                    return RtcTime.Decode(sourceArray, pointer);
                case Register.MagneticFieldEvent:
                    return MagneticFieldEventData.Decode(sourceArray, pointer);
                case Register.StrongLightingEvent:
                    return StrongLightingEventData.Decode(sourceArray, pointer);
                case Register.DeviceRemovedEvent:
                    return DeviceRemovedEventData.Decode(sourceArray, pointer);
                case Register.NoFlowEvent:
                    return NoFlowEventData.Decode(sourceArray, pointer);
                case Register.MinFlowEvent:
                    return MinFlowEventData.Decode(sourceArray, pointer);
                case Register.MaxFlowEvent:
                    return MaxFlowEventData.Decode(sourceArray, pointer);
                case Register.ReverseFlowEvent:
                    return ReverseFlowEventData.Decode(sourceArray, pointer);
                case Register.WaterLeakageEvent:
                    return WaterLeakageEventData.Decode(sourceArray, pointer);
                case Register.ProcessorResetEvent:
                    return ProcessorResetEventData.Decode(sourceArray, pointer);
                case Register.TipErrorEvent:
                    return TipErrorEventData.Decode(sourceArray, pointer);
                case Register.LowBatteryVoltageEvent:
                    return LowBatteryVoltageEventData.Decode(sourceArray, pointer);
                case Register.WorkingTimeExceedBatteryLifeEvent:
                    return WorkingTimeExceedBatteryLifeEventData.Decode(sourceArray, pointer);
                case Register.BatteryIndexWorkLife:
                    return BatteryLifeIndicator.Decode(sourceArray, pointer);
                case Register.BatteryPowerOverflowEvent:
                    return BatteryPowerOverflowEventData.Decode(sourceArray, pointer);
                case Register.AutotestEvent:
                    return AutotestEventData.Decode(sourceArray, pointer);
                case Register.AccessErrorEvent:
                    return AccessErrorEventData.Decode(sourceArray, pointer);
                case Register.LegalizationRequiredEvent:
                    return LegalizationRequiredEventData.Decode(sourceArray, pointer);
                case Register.StrongLightingThreshold:
                    // Single-byte threshold, passed as the raw byte.
                    return new StrongLightingThreshold(sourceArray[pointer]); 
                case Register.NoFlowThreshold:
                    return NoFlowThreshold.Decode(sourceArray, pointer);
                case Register.MinFlowThreshold:
                    return MinFlowThreshold.Decode(sourceArray, pointer);
                case Register.MaxFlowThreshold:
                    return MaxFlowThreshold.Decode(sourceArray, pointer);
                case Register.ReverseFlowThreshold:
                    return ReverseFlowThreshold.Decode(sourceArray, pointer);
                case Register.WaterLeakageThreshold:
                    return WaterLeakageThreshold.Decode(sourceArray, pointer);
                case Register.MinimumTemperatureExceededEvent:
                    return MinimumTemperatureExceededEventData.Decode(sourceArray, pointer);
                case Register.MaximumTemperatureExceededEvent:
                    return MaximumTemperatureExceededEventData.Decode(sourceArray, pointer);
                case Register.LowBatteryVoltageThreshold:
                    return LowBatteryVoltageThreshold.Decode(sourceArray, pointer);
                case Register.WorkingTimeExceedBatteryLifeThreshold:
                    return WorkingTimeExceedBatteryLifeThreshold.Decode(sourceArray, pointer);
                case Register.BatteryPowerOverflowThreshold:
                    return BatteryPowerOverflowThreshold.Decode(sourceArray, pointer);
                case Register.AccessErrorThreshold:
                    // Single-byte threshold, passed unchanged like the other one-byte cases.
                    return new AccessErrorThreshold(sourceArray[pointer]);
                case Register.DeviceEvents:
                    return DeviceEvents.Decode(sourceArray, pointer);
                case Register.Autoreset:
                    return Autoreset.Decode(sourceArray, pointer);
                // All sixteen VolumeData identifiers share one decoder. The third argument is the
                // index taken from the identifier's name, 1 through 16, so the decoded object
                // records which slot it came from.
                case Register.VolumeData1:
                    return VolumeData.Decode(sourceArray, pointer, 1);
                case Register.VolumeData2:
                    return VolumeData.Decode(sourceArray, pointer, 2);
                case Register.VolumeData3:
                    return VolumeData.Decode(sourceArray, pointer, 3);
                case Register.VolumeData4:
                    return VolumeData.Decode(sourceArray, pointer, 4);
                case Register.VolumeData5:
                    return VolumeData.Decode(sourceArray, pointer, 5);
                case Register.VolumeData6:
                    return VolumeData.Decode(sourceArray, pointer, 6);
                case Register.VolumeData7:
                    return VolumeData.Decode(sourceArray, pointer, 7);
                case Register.VolumeData8:
                    return VolumeData.Decode(sourceArray, pointer, 8);
                case Register.VolumeData9:
                    return VolumeData.Decode(sourceArray, pointer, 9);
                case Register.VolumeData10:
                    return VolumeData.Decode(sourceArray, pointer, 10);
                case Register.VolumeData11:
                    return VolumeData.Decode(sourceArray, pointer, 11);
                case Register.VolumeData12:
                    return VolumeData.Decode(sourceArray, pointer, 12);
                case Register.VolumeData13:
                    return VolumeData.Decode(sourceArray, pointer, 13);
                case Register.VolumeData14:
                    return VolumeData.Decode(sourceArray, pointer, 14);
                case Register.VolumeData15:
                    return VolumeData.Decode(sourceArray, pointer, 15);
                case Register.VolumeData16:
                    return VolumeData.Decode(sourceArray, pointer, 16);
                case Register.LegalizationDate:
                    return LegalizationDate.Decode(sourceArray, pointer);
                case Register.PcbIdentificationNumber:
                    return PcbIdentificationNumber.Decode(sourceArray, pointer);
                case Register.TemperatureOffset:
                    // The byte is reinterpreted as a signed value before it is stored. For
                    // example, 0xFF becomes -1, 0x80 becomes -128, and 0x7F stays 127.
                    return new TemperatureOffset((sbyte)sourceArray[pointer]);
                case Register.TransportModeLeaveThreshold:
                    return new TransportModeLeaveThreshold(sourceArray[pointer]);
                case Register.ProcessorTemperature:
                    // Unlike TemperatureOffset, this byte is passed unsigned, with no
                    // reinterpretation.
                    return new ProcessorTemperature(sourceArray[pointer]);
                case Register.FactoryAdcThreshold:
                    return FactoryAdcThreshold.Decode(sourceArray, pointer);
                case Register.MonthlyTemperatureWorkTimeCounters:
                    return MonthlyTemperatureWorkTimeCounters.Decode(sourceArray, pointer);
                case Register.CurrentTemperatureWorkTimeCounters:
                    return CurrentTemperatureWorkTimeCounters.Decode(sourceArray, pointer);
                // Returning null rather than throwing leaves it to Decode to report the unknown
                // register.
                default:
                    return null;
            }
        }
    }
}
