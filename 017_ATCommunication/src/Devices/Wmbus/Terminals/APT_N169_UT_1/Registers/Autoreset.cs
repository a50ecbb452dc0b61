/*
 * Converts a writable six-byte manufacturer-specific register to and from Data.Autoreset. Bytes
 * 0–1 hold the reset period multiplied by 168, bytes 2–3 a 16-bit set of event codes, byte 4 the
 * pulse count and byte 5 the mode. Events go through DeviceEvents.EventCodesToTypesMap, forward
 * when decoding and in reverse when encoding, and ranges are validated before encoding.
 */
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils.Conversion;
using AT.Models.Events;
using Apt.Utils;
using System.Collections.Generic;
using System.Linq;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
	public class Autoreset : WmbusRegister<Data.Autoreset>
	{
		/// <summary>
		/// This upper bound keeps the scaled period inside a ushort: 390 × 168 = 65520 ≤ 65535.
		/// </summary>
		public ushort MaxResetPeriod { get { return 390; } }

		public ushort MinResetPeriod { get { return 0; } }

		public decimal MaxPulseCount { get { return 0xFF; } }

		public decimal MinPulseCount { get { return 0; } }

		internal override VIF_CODES VifCode
		{
			get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
		}

		internal override DataFieldTypes Type
		{
			get { return DataFieldTypes.DIF_48_BIT_INTEGER; }
		}

		public override byte Number { get { return 0x4F; } }

		public override bool IsReadOnly { get { return false; } }

		public override bool CanBeSaved {get { return true; } }

		public override bool CanBeRead {get { return true; } }

		public override bool CanBeReset { get { return false; } }

		protected override void ValidateOnEncode(Data.Autoreset value)
		{
			ValidationUtils.ThrowIfIsOutOfRange(MinResetPeriod, MaxResetPeriod, value.ResetPeriod);
			ValidationUtils.ThrowIfIsOutOfRange(MinPulseCount, MaxPulseCount, value.PulseCount);
		}

		public override Data.Autoreset OnDecode(Parameter parameter)
		{
			var data = parameter.Data;
			var eventCodes = BitConverterExtension.ToUInt16(data, 2, true);

			// The period is divided back by 168 with integer division, so a stored 340 decodes as
			// 2, and an encoded 2 (336) comes back exactly.
			return new Data.Autoreset
				{
					ResetPeriod = (ushort)(BitConverterExtension.ToUInt16(data, 0, true) / 168),
					EventsToReset = EnumExtensionT<EventCodes>.GetValues(eventCodes).Select(e => DeviceEvents.EventCodesToTypesMap.Forward[e]).ToList(),
					PulseCount = data[4],
					Mode = data[5]
				};
		}

		protected override byte[] OnEncode(Data.Autoreset value)
		{
			var data = new byte[6];

			// A null value writes six zero bytes, which clears the period, events, pulse count and
			// mode.
			if (value == null)
			{
				Parameter.Decode(data);
				return Parameter.Data;
			}

			ushort tmp = 0;
			// Null EventsToReset leaves the event field at zero.
			if (value.EventsToReset != null)
				tmp = EnumExtensionT<EventCodes>.ToUInt16(value.EventsToReset.Select(e => DeviceEvents.EventCodesToTypesMap.Reverse[e]));
			BitConverterExtension.GetBytes((ushort)(value.ResetPeriod * 168), true, data, 0);
			BitConverterExtension.GetBytes(tmp, true, data, 2);
			data[4] = value.PulseCount;
			data[5] = value.Mode;
			// The assembled bytes are loaded into the shared Parameter, and its Data is returned.
			Parameter.Decode(data);
			return Parameter.Data;
		}

		public IEnumerable<Types> AvailableEvents { get { return DeviceEvents.StaticAvailableStoredEvents; } }
	}
}
