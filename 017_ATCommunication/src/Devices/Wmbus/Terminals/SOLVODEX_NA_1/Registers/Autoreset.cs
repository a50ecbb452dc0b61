/*
 * Converts the automatic event reset settings between a six-byte parameter and the Data.Autoreset
 * model. Decoding reads the period and the event mask as 16-bit words. Each code set in the mask
 * becomes an event type through DeviceEvents.EventCodesToTypesMap, and the volume byte is turned
 * into a volume with the water meter's pulse weight. Encoding reverses each step into a new
 * six-byte buffer. ValidateOnEncode bounds the period and the volume, and the volume bound follows
 * the meter's pulse weight.
 */
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    /// <summary>
    /// Automatic event reset (register 0x61), six bytes: reset period (16 bits), the events to
    /// reset (16-bit mask of event codes), the storage mode byte and the reset volume byte, which
    /// counts pulses of the water meter.
    /// </summary>
    public class Autoreset : WmbusRegisterWatermeterDependent<Data.Autoreset>
    {
        internal Autoreset(Watermeter watermeter)
            : base(watermeter)
        {
        }

        /// <summary>
        /// The bounds cover the whole 16-bit period field, so any ushort period passes the range
        /// check.
        /// </summary>
        public ushort MaxResetPeriod { get { return ushort.MaxValue; } }
        public ushort MinResetPeriod { get { return 0; } }
        /// <summary>
        /// The largest volume one pulse-count byte can hold, so it changes with the pulse weight of
        /// the water meter this register depends on.
        /// </summary>
        public decimal MaxResetVolume { get { return CalculateVolume(0xFF); } }
        public decimal MinResetVolume { get { return 0; } }

        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; } }
        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_48_BIT_INTEGER; } }
        public override byte Number { get { return RegisterCodes.Autoreset; } }
        public override bool IsReadOnly { get { return false; } }
        public override bool CanBeSaved { get { return true; } }
        public override bool CanBeRead { get { return true; } }
        public override bool CanBeReset { get { return false; } }

        /// <summary>
        /// The same event set DeviceEvents builds from its code map and alarm types, offered as the
        /// choices for EventsToReset.
        /// </summary>
        public IEnumerable<Types> AvailableEvents { get { return DeviceEvents.StaticAvailableEvents; } }

        protected override void ValidateOnEncode(Data.Autoreset value)
        {
            ValidationUtils.ThrowIfIsOutOfRange(MinResetPeriod, MaxResetPeriod, value.ResetPeriod);
            ValidationUtils.ThrowIfIsOutOfRange(MinResetVolume, MaxResetVolume, value.ResetVolume);
        }

        public override Data.Autoreset OnDecode(Parameter parameter)
        {
            var data = parameter.Data;
            // Bytes 2 and 3 hold one bit per event code, read with the same byte-order flag as the
            // period at offset 0.
            var eventCodes = BitConverterExtension.ToUInt16(data, 2, true);
            return new Data.Autoreset
                {
                    ResetPeriod = BitConverterExtension.ToUInt16(data, 0, true),
                    EventsToReset = EnumExtensionT<EventCodes>.GetValues(eventCodes).Select(e => DeviceEvents.EventCodesToTypesMap.Forward[e]).ToList(),
                    StorageMode = data[4],
                    ResetVolume = CalculateVolume(data[5])
                };
        }

        protected override byte[] OnEncode(Data.Autoreset value)
        {
            var data = new byte[6];
            ushort eventCodes = 0;
            // A null event list is written as an empty mask of 0, so no events are reset.
            if (value.EventsToReset != null)
            {
                eventCodes = EnumExtensionT<EventCodes>.ToUInt16(value.EventsToReset.Select(e => DeviceEvents.EventCodesToTypesMap.Reverse[e]));
            }
            BitConverterExtension.GetBytes(value.ResetPeriod, true, data, 0);
            BitConverterExtension.GetBytes(eventCodes, true, data, 2);
            data[4] = value.StorageMode;
            // Turns the volume back into a whole number of pulses. For example, 2.5 with a pulse
            // weight of 0.5 gives 5 pulses in byte 5.
            data[5] = (byte)(value.ResetVolume / WatermeterValue.PulseWeight).Round(0);
            // Loads the buffer into the register's Parameter so the returned Data holds these six
            // bytes.
            Parameter.Decode(data);
            return Parameter.Data;
        }

        /// <summary>
        /// Volume of the given number of pulses, rounded like the other volumes of the water meter.
        /// </summary>
        public decimal CalculateVolume(byte pulses)
        {
            // With a pulse weight of 0.25, 3 pulses give 0.75 before WatermeterValue.Round. The
            // pulse count 0xFF gives MaxResetVolume.
            return WatermeterValue.Round(pulses * WatermeterValue.PulseWeight);
        }
    }
}
