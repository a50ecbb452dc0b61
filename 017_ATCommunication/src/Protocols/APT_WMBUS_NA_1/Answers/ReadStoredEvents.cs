/*
 * Decodes and encodes a manufacturer-specific answer frame that reports stored meter events. After
 * decryption the frame holds the CI and access bytes and two verification bytes that must equal
 * AesVerify. Next come three status bytes of event flags, the third also carrying VPerRev bits,
 * then a run of event records from byte 7. Decoding clears all event objects and flags, reads the
 * status bits into ReadEventsFlags, and walks the records with DecodeEvent, each step skipping the
 * record's Length plus one header byte. Encoding goes the other way: GetEventsLength gathers the
 * non-null events, the buffer is sized from them, and EncodeEvent writes each record at
 * consecutive offsets.
 */
using System;
using System.Collections.Generic;

using AT.Communication.Protocols.Wmbus.Data;

using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Data.Events;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Answers.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Answers
{
	/// <summary>
	/// Holds one decoded answer: one object per event kind, each null when the frame had no record
	/// of that kind, plus the status flags and the VPerRev value. The event properties have private
	/// setters, so only decoding replaces them.
	/// </summary>
	public class ReadStoredEvents : AnswerBase
	{
		/// <summary>
		/// Null until a MinimumFlow record is decoded, and reset to null at the start of every
		/// decode; the same rule holds for each event property below.
		/// </summary>
		public MinimumFlowEvent MinimumFlow { get; private set; }

		public MaximumFlow MaximumFlow { get; private set; }

		public ReverseFlow ReverseFlow { get; private set; }

		public MeasurementWithoutChange MeasurementWithoutChange { get; private set; }

		/// <summary>
		/// Filled by records whose code is ResetEventsCodes.Leakage, although the property is named
		/// differently.
		/// </summary>
		public Leakage WaterLeakage { get; private set; }

		public DeviceRemoved DeviceRemoved { get; private set; }

		public MagneticField MagneticField { get; private set; }

		public LowBatteryVoltage LowBatteryVoltage { get; private set; }

		public BatteryPowerOverflow BatteryPowerOverflow { get; private set; }

		/// <summary>
		/// Filled by records with code ResetEventsCodes.IncorrectTemperature, which pairs with the
		/// flag ReadEventsFlags.IncorrectTemperature.
		/// </summary>
		public IncorrectWorkTimeTemperature IncorrectWorkTimeTemperature { get; private set; }

		public MaximumSpeedRotationExceeded MaximumSpeedRotationExceeded { get; private set; }

		public DeviceAccessError DeviceAccessError { get; private set; }

		/// <summary>
		/// Created once with 0 and never replaced. Decoding updates it in place from byte 6, and
		/// encoding ORs the low two bits of its first encoded byte into byte 6.
		/// </summary>
		public VPerRev VPerRev { get; } = new VPerRev(0);

		/// <summary>
		/// One entry per set status bit in bytes 4 to 6. These flags are kept apart from the event
		/// records: nothing ties a flag to a record, and encoding writes the flags straight from
		/// this set.
		/// </summary>
		public HashSet<ReadEventsFlags> ReadEventsFlags { get; } = new HashSet<ReadEventsFlags>();


		/// <summary>
		/// Hands the crypto engine, key and address to AnswerBase, together with 0 and the CI field
		/// type ManufacturerSpecyfic_0xA2.
		/// </summary>
		public ReadStoredEvents(AT.Prototypes.CryptoEngineBase cryptoEngine, byte[] cryptographicKey, Address address)
			: base(cryptoEngine, cryptographicKey, address, 0, CiFieldTypes.ManufacturerSpecyfic_0xA2)
		{
		}

		/// <summary>
		/// Parses an already decrypted frame. Bytes 0 to 6 form the fixed header, so anything
		/// shorter than 7 bytes throws. A frame of exactly 7 bytes yields flags and VPerRev but no
		/// events.
		/// </summary>
		protected override void OnDecodeDecryptedData(byte[] data)
		{
			if (data.Length < 7)
				throw new ArgumentOutOfRangeException("data");

			// Every event is cleared first, so a property that is non-null after this call came
			// from this frame. It also makes DecodeEvent create fresh objects instead of reusing
			// ones left from an earlier frame.
			MinimumFlow					= null;
			MaximumFlow					= null;
			ReverseFlow					= null;
			MeasurementWithoutChange	= null;
			WaterLeakage				= null;
			DeviceRemoved				= null;
			MagneticField				= null;
			LowBatteryVoltage			= null;
			BatteryPowerOverflow		= null;
			IncorrectWorkTimeTemperature = null;
			MaximumSpeedRotationExceeded = null;
			DeviceAccessError			= null;

			// Byte 4 maps one bit per event, from 0x80 for MinimumFlow down to 0x01 for
			// LowBatteryVoltage. For example, 0xA1 sets MinimumFlow, ReverseFlow and
			// LowBatteryVoltage.
			ReadEventsFlags.Clear();
			if ((data[4] & 0x80) != 0)
				ReadEventsFlags.Add(Data.ReadEventsFlags.MinimumFlow);
			if ((data[4] & 0x40) != 0)
				ReadEventsFlags.Add(Data.ReadEventsFlags.MaximumFlow);
			if ((data[4] & 0x20) != 0)
				ReadEventsFlags.Add(Data.ReadEventsFlags.ReverseFlow);
			if ((data[4] & 0x10) != 0)
				ReadEventsFlags.Add(Data.ReadEventsFlags.MeasurementWithoutChange);
			if ((data[4] & 0x08) != 0)
				ReadEventsFlags.Add(Data.ReadEventsFlags.Leakage);
			if ((data[4] & 0x04) != 0)
				ReadEventsFlags.Add(Data.ReadEventsFlags.DeviceRemoved);
			if ((data[4] & 0x02) != 0)
				ReadEventsFlags.Add(Data.ReadEventsFlags.MagneticField);
			if ((data[4] & 0x01) != 0)
				ReadEventsFlags.Add(Data.ReadEventsFlags.LowBatteryVoltage);

			// Only bit 0x80 of byte 5 is read; its other bits are ignored.
			if ((data[5] & 0x80) != 0)
				ReadEventsFlags.Add(Data.ReadEventsFlags.BatteryPowerOverflow);

			// Byte 6 mixes flags in bits 0x80, 0x40 and 0x10 with the VPerRev value, which the
			// encoder places in the low two bits.
			if ((data[6] & 0x40) != 0)
				ReadEventsFlags.Add(Data.ReadEventsFlags.MaximumSpeedRotationExceeded);
			if ((data[6] & 0x80) != 0)
				ReadEventsFlags.Add(Data.ReadEventsFlags.IncorrectTemperature);
			if ((data[6] & 0x10) != 0)
				ReadEventsFlags.Add(Data.ReadEventsFlags.DeviceAccessError);

			// VPerRev also reads from byte 6, which it shares with the three flags above.
			VPerRev.Decode(data, 6);

			// Event records start right after the header and run to the end of the buffer.
			// DecodeEvent moves idx past each record, or jumps it to data.Length on an unknown
			// code, which ends the loop.
			int idx = 7;
			while (idx < data.Length)
				DecodeEvent(data, ref idx);
		}

		/// <summary>
		/// Builds the unencrypted frame in the same layout that OnDecodeDecryptedData reads.
		/// </summary>
		protected override byte[] OnEncodeWithoutEncryption()
		{
			var events = new List<EventBase>();
			// GetEventsLength fills events with each non-null event and returns the sum of their
			// Length values, which leave out the one header byte per record.
			var len = GetEventsLength(events);

			// The size counts the 5 header bytes from byte 2 to byte 6, the event payloads, and
			// one header byte per event; that sum goes to GetAlignedLength with 16, and CI and Acc
			// are added on top. For example, two events with Length 16 and 5 give 5 + 21 + 2 = 28
			// before alignment. Bytes past the last record stay zero.
			byte[] data = new byte[2 + GetAlignedLength(5 + len + events.Count, 16)];

			data[0] = (byte)CiField;
			data[1] = Acc;
			data[2] = AesVerify;
			// Both verify bytes carry AesVerify, which VerifyDecryption checks after decryption.
			data[3] = AesVerify;

			// This line assigns instead of ORing, which works because the new array is all zeros
			// and this is the first write to byte 4. Moving it later would wipe bits set before
			// it.
			if (ReadEventsFlags.Contains(Data.ReadEventsFlags.MinimumFlow))
				data[4] = 0x80;
			if (ReadEventsFlags.Contains(Data.ReadEventsFlags.MaximumFlow))
				data[4] |= 0x40;
			if (ReadEventsFlags.Contains(Data.ReadEventsFlags.ReverseFlow))
				data[4] |= 0x20;
			if (ReadEventsFlags.Contains(Data.ReadEventsFlags.MeasurementWithoutChange))
				data[4] |= 0x10;
			if (ReadEventsFlags.Contains(Data.ReadEventsFlags.Leakage))
				data[4] |= 0x08;
			if (ReadEventsFlags.Contains(Data.ReadEventsFlags.DeviceRemoved))
				data[4] |= 0x04;
			if (ReadEventsFlags.Contains(Data.ReadEventsFlags.MagneticField))
				data[4] |= 0x02;
			if (ReadEventsFlags.Contains(Data.ReadEventsFlags.LowBatteryVoltage))
				data[4] |= 0x01;
			if (ReadEventsFlags.Contains(Data.ReadEventsFlags.BatteryPowerOverflow))
				data[5] = 0x80;
			// As with byte 4, the first write to byte 6 assigns and the later ones OR, so this
			// line must stay first. The VPerRev bits are ORed in last.
			if (ReadEventsFlags.Contains(Data.ReadEventsFlags.MaximumSpeedRotationExceeded))
				data[6] = 0x40;
			if (ReadEventsFlags.Contains(Data.ReadEventsFlags.IncorrectTemperature))
				data[6] |= 0x80;
			if (ReadEventsFlags.Contains(Data.ReadEventsFlags.DeviceAccessError))
				data[6] |= 0x10;

			// VPerRev is encoded on demand if it has no encoded bytes yet. Only bits 0x03 of its
			// first byte are kept, so the flag bits already in byte 6 are left alone.
			if (VPerRev.Data == null)
				VPerRev.Encode();
			data[6] |= (byte)(VPerRev.Data[0] & 0x03);

			// Records are laid out back to back from byte 7, in the order GetEventsLength listed
			// them. Each takes its Length plus one header byte, and this must match what
			// EncodeEvent writes, or records would overlap or leave gaps.
			int idx = 7;
			foreach (var eve in events)
			{
				EncodeEvent(eve.Id, data, idx);

				// Advance by the payload plus the header byte, the same step DecodeEvent takes
				// when reading.
				idx += eve.Length + 1;
			}

			
			return data;
		}

		/// <summary>
		/// Runs on decrypted data: bytes 2 and 3 must both equal AesVerify, or an invalid-key
		/// exception is thrown.
		/// </summary>
		protected override void VerifyDecryption(byte[] data)
		{
			if (data[2] != AesVerify || data[3] != AesVerify)
				throw ExceptionFactory.CreateInvalidEncryptionKeyException();
		}


		/// <summary>
		/// Reads one record at idx and moves idx past it. The low six bits of the header byte pick
		/// the event kind, and the same header byte is passed to IsCurrentFlagSet and
		/// IsStoredFlagSet. Most kinds place their payload at fixed offsets: 1, 4 and 7 for the
		/// occurrence times, 10 for the one-byte Count, 11 for Duration and 13 for Value.
		/// </summary>
		void DecodeEvent(byte[] data, ref int idx)
		{
			switch ((ResetEventsCodes)(data[idx] & 0x3F))
			{
				case ResetEventsCodes.MinimumFlow:
					// The property was nulled at the start of decoding, so it is created on the
					// first record of this kind. A second record of the same kind in one frame
					// overwrites the same object.
					if (MinimumFlow == null)
						MinimumFlow = new MinimumFlowEvent();

					MinimumFlow.FirstOccurrence.Decode(data, idx + 1);
					MinimumFlow.BeginnigOfLastOccurrence.Decode(data, idx + 4);
					MinimumFlow.EndOfLastOccurrence.Decode(data, idx + 7);
					MinimumFlow.Count.Decode(data, idx + 10);
					MinimumFlow.Duration.Decode(data, idx + 11);
					MinimumFlow.Value.Decode(data, idx + 13);

					MinimumFlow.IsCurrentFlagSet.Decode(data, idx);
					MinimumFlow.IsStoredFlagSet.Decode(data, idx);

					// Skip the header byte plus the payload; for example, a Length of 15 would
					// move idx from 7 to 23.
					idx += MinimumFlow.Length + 1;
					break;

				case ResetEventsCodes.MaximumFlow:
					if (MaximumFlow == null)
						MaximumFlow = new MaximumFlow();

					MaximumFlow.FirstOccurrence.Decode(data, idx + 1);
					MaximumFlow.BeginnigOfLastOccurrence.Decode(data, idx + 4);
					MaximumFlow.EndOfLastOccurrence.Decode(data, idx + 7);
					MaximumFlow.Count.Decode(data, idx + 10);
					MaximumFlow.Duration.Decode(data, idx + 11);
					MaximumFlow.Value.Decode(data, idx + 13);

					MaximumFlow.IsCurrentFlagSet.Decode(data, idx);
					MaximumFlow.IsStoredFlagSet.Decode(data, idx);

					idx += MaximumFlow.Length + 1;
					break;

				case ResetEventsCodes.ReverseFlow:
					if (ReverseFlow == null)
						ReverseFlow = new ReverseFlow();

					// ReverseFlow has no Duration, so its Value starts at offset 11 instead of 13.
					ReverseFlow.FirstOccurrence.Decode(data, idx + 1);
					ReverseFlow.BeginnigOfLastOccurrence.Decode(data, idx + 4);
					ReverseFlow.EndOfLastOccurrence.Decode(data, idx + 7);
					ReverseFlow.Count.Decode(data, idx + 10);
					ReverseFlow.Value.Decode(data, idx + 11);

					ReverseFlow.IsCurrentFlagSet.Decode(data, idx);
					ReverseFlow.IsStoredFlagSet.Decode(data, idx);

					idx += ReverseFlow.Length + 1;
					break;

				case ResetEventsCodes.MeasurementWithoutChange:
					if (MeasurementWithoutChange == null)
						MeasurementWithoutChange = new MeasurementWithoutChange();

					// No Value field here: the record ends with Duration at offset 11, the same as
					// for DeviceRemoved, MagneticField, MaximumSpeedRotationExceeded and
					// IncorrectTemperature.
					MeasurementWithoutChange.FirstOccurrence.Decode(data, idx + 1);
					MeasurementWithoutChange.BeginnigOfLastOccurrence.Decode(data, idx + 4);
					MeasurementWithoutChange.EndOfLastOccurrence.Decode(data, idx + 7);
					MeasurementWithoutChange.Count.Decode(data, idx + 10);
					MeasurementWithoutChange.Duration.Decode(data, idx + 11);

					MeasurementWithoutChange.IsCurrentFlagSet.Decode(data, idx);
					MeasurementWithoutChange.IsStoredFlagSet.Decode(data, idx);

					idx += MeasurementWithoutChange.Length + 1;
					break;

				case ResetEventsCodes.Leakage:
					if (WaterLeakage == null)
						WaterLeakage = new Leakage();

					WaterLeakage.FirstOccurrence.Decode(data, idx + 1);
					WaterLeakage.BeginnigOfLastOccurrence.Decode(data, idx + 4);
					WaterLeakage.EndOfLastOccurrence.Decode(data, idx + 7);
					WaterLeakage.Count.Decode(data, idx + 10);
					WaterLeakage.Duration.Decode(data, idx + 11);
					WaterLeakage.Value.Decode(data, idx + 13);

					WaterLeakage.IsCurrentFlagSet.Decode(data, idx);
					WaterLeakage.IsStoredFlagSet.Decode(data, idx);

					idx += WaterLeakage.Length + 1;
					break;

				case ResetEventsCodes.DeviceRemoved:
					if (DeviceRemoved == null)
						DeviceRemoved = new DeviceRemoved();

					DeviceRemoved.FirstOccurrence.Decode(data, idx + 1);
					DeviceRemoved.BeginnigOfLastOccurrence.Decode(data, idx + 4);
					DeviceRemoved.EndOfLastOccurrence.Decode(data, idx + 7);
					DeviceRemoved.Count.Decode(data, idx + 10);
					DeviceRemoved.Duration.Decode(data, idx + 11);

					DeviceRemoved.IsCurrentFlagSet.Decode(data, idx);
					DeviceRemoved.IsStoredFlagSet.Decode(data, idx);

					idx += DeviceRemoved.Length + 1;
					break;

				case ResetEventsCodes.MagneticField:
					if (MagneticField == null)
						MagneticField = new MagneticField();

					MagneticField.FirstOccurrence.Decode(data, idx + 1);
					MagneticField.BeginnigOfLastOccurrence.Decode(data, idx + 4);
					MagneticField.EndOfLastOccurrence.Decode(data, idx + 7);
					MagneticField.Count.Decode(data, idx + 10);
					MagneticField.Duration.Decode(data, idx + 11);

					MagneticField.IsCurrentFlagSet.Decode(data, idx);
					MagneticField.IsStoredFlagSet.Decode(data, idx);

					idx += MagneticField.Length + 1;
					break;

				case ResetEventsCodes.BatteryPowerOverflow:
					if (BatteryPowerOverflow == null)
						BatteryPowerOverflow = new BatteryPowerOverflow();

					// Only a first occurrence and a Duration at offset 4, with no Count.
					BatteryPowerOverflow.FirstOccurrence.Decode(data, idx + 1);
					BatteryPowerOverflow.Duration.Decode(data, idx + 4);

					BatteryPowerOverflow.IsCurrentFlagSet.Decode(data, idx);
					BatteryPowerOverflow.IsStoredFlagSet.Decode(data, idx);

					idx += BatteryPowerOverflow.Length + 1;
					break;

				case ResetEventsCodes.MaximumSpeedRotationExceeded:
					if (MaximumSpeedRotationExceeded == null)
						MaximumSpeedRotationExceeded = new MaximumSpeedRotationExceeded();

					MaximumSpeedRotationExceeded.FirstOccurrence.Decode(data, idx + 1);
					MaximumSpeedRotationExceeded.BeginnigOfLastOccurrence.Decode(data, idx + 4);
					MaximumSpeedRotationExceeded.EndOfLastOccurrence.Decode(data, idx + 7);
					MaximumSpeedRotationExceeded.Count.Decode(data, idx + 10);
					MaximumSpeedRotationExceeded.Duration.Decode(data, idx + 11);

					MaximumSpeedRotationExceeded.IsCurrentFlagSet.Decode(data, idx);
					MaximumSpeedRotationExceeded.IsStoredFlagSet.Decode(data, idx);

					idx += MaximumSpeedRotationExceeded.Length + 1;
					break;

				case ResetEventsCodes.IncorrectTemperature:
					if (IncorrectWorkTimeTemperature == null)
						IncorrectWorkTimeTemperature = new IncorrectWorkTimeTemperature();

					IncorrectWorkTimeTemperature.FirstOccurrence.Decode(data, idx + 1);
					IncorrectWorkTimeTemperature.BeginnigOfLastOccurrence.Decode(data, idx + 4);
					IncorrectWorkTimeTemperature.EndOfLastOccurrence.Decode(data, idx + 7);
					IncorrectWorkTimeTemperature.Count.Decode(data, idx + 10);
					IncorrectWorkTimeTemperature.Duration.Decode(data, idx + 11);

					IncorrectWorkTimeTemperature.IsCurrentFlagSet.Decode(data, idx);
					IncorrectWorkTimeTemperature.IsStoredFlagSet.Decode(data, idx);

					idx += IncorrectWorkTimeTemperature.Length + 1;
					break;

				case ResetEventsCodes.DeviceAccessError:
					if (DeviceAccessError == null)
						DeviceAccessError = new DeviceAccessError();

					// No end time or Duration: Count follows the start of the last occurrence at
					// offset 7.
					DeviceAccessError.FirstOccurrence.Decode(data, idx + 1);
					DeviceAccessError.BeginningOfLastOccurrence.Decode(data, idx + 4);
					DeviceAccessError.Count.Decode(data, idx + 7);

					DeviceAccessError.IsCurrentFlagSet.Decode(data, idx);
					DeviceAccessError.IsStoredFlagSet.Decode(data, idx);

					idx += DeviceAccessError.Length + 1;
					break;

				case ResetEventsCodes.LowBatteryVoltage:
					if (LowBatteryVoltage == null)
						LowBatteryVoltage = new LowBatteryVoltage();

					// No Count or end time: Duration follows at offset 7.
					LowBatteryVoltage.FirstOccurrence.Decode(data, idx + 1);
					LowBatteryVoltage.BeginnigOfLastOccurrence.Decode(data, idx + 4);
					LowBatteryVoltage.Duration.Decode(data, idx + 7);

					LowBatteryVoltage.IsCurrentFlagSet.Decode(data, idx);
					LowBatteryVoltage.IsStoredFlagSet.Decode(data, idx);

					idx += LowBatteryVoltage.Length + 1;
					break;

				// An unknown code cannot be sized, so parsing stops and the remaining bytes are
				// ignored.
				default:
					idx = data.Length;
					break;

			}
		}


		/// <summary>
		/// Writes one record for the given code at idx, using the offsets DecodeEvent reads. Each
		/// payload field is encoded on demand when it has no encoded bytes, then copied in, and
		/// Count contributes only its first byte. The caller passes codes only for non-null events,
		/// since each property is used without a null check.
		/// </summary>
		void EncodeEvent(ResetEventsCodes code, byte[] data, int idx)
		{
			EventBase ev;

			switch (code)
			{
				case ResetEventsCodes.MinimumFlow:
					// ev is kept so the shared header step after the switch works on the same
					// object.
					ev = MinimumFlow;

					if (MinimumFlow.FirstOccurrence.Data == null)
						MinimumFlow.FirstOccurrence.Encode();
					if (MinimumFlow.BeginnigOfLastOccurrence.Data == null)
						MinimumFlow.BeginnigOfLastOccurrence.Encode();
					if (MinimumFlow.EndOfLastOccurrence.Data == null)
						MinimumFlow.EndOfLastOccurrence.Encode();
					if (MinimumFlow.Duration.Data == null)
						MinimumFlow.Duration.Encode();
					if (MinimumFlow.Count.Data == null)
						MinimumFlow.Count.Encode();
					if (MinimumFlow.Value.Data == null)
						MinimumFlow.Value.Encode();

					MinimumFlow.FirstOccurrence.Data.CopyTo(data, idx + 1);
					MinimumFlow.BeginnigOfLastOccurrence.Data.CopyTo(data, idx + 4);
					MinimumFlow.EndOfLastOccurrence.Data.CopyTo(data, idx + 7);
					data[idx + 10] = MinimumFlow.Count.Data[0];
					MinimumFlow.Duration.Data.CopyTo(data, idx + 11);
					MinimumFlow.Value.Data.CopyTo(data, idx + 13);
					break;

				case ResetEventsCodes.MaximumFlow:
					ev = MaximumFlow;

					if (MaximumFlow.FirstOccurrence.Data == null)
						MaximumFlow.FirstOccurrence.Encode();
					if (MaximumFlow.BeginnigOfLastOccurrence.Data == null)
						MaximumFlow.BeginnigOfLastOccurrence.Encode();
					if (MaximumFlow.EndOfLastOccurrence.Data == null)
						MaximumFlow.EndOfLastOccurrence.Encode();
					if (MaximumFlow.Duration.Data == null)
						MaximumFlow.Duration.Encode();
					if (MaximumFlow.Count.Data == null)
						MaximumFlow.Count.Encode();
					if (MaximumFlow.Value.Data == null)
						MaximumFlow.Value.Encode();

					MaximumFlow.FirstOccurrence.Data.CopyTo(data, idx + 1);
					MaximumFlow.BeginnigOfLastOccurrence.Data.CopyTo(data, idx + 4);
					MaximumFlow.EndOfLastOccurrence.Data.CopyTo(data, idx + 7);
					data[idx + 10] = MaximumFlow.Count.Data[0];
					MaximumFlow.Duration.Data.CopyTo(data, idx + 11);
					MaximumFlow.Value.Data.CopyTo(data, idx + 13);
					break;

				case ResetEventsCodes.ReverseFlow:
					ev = ReverseFlow;

					if (ReverseFlow.FirstOccurrence.Data == null)
						ReverseFlow.FirstOccurrence.Encode();
					if (ReverseFlow.BeginnigOfLastOccurrence.Data == null)
						ReverseFlow.BeginnigOfLastOccurrence.Encode();
					if (ReverseFlow.EndOfLastOccurrence.Data == null)
						ReverseFlow.EndOfLastOccurrence.Encode();
					if (ReverseFlow.Count.Data == null)
						ReverseFlow.Count.Encode();
					if (ReverseFlow.Value.Data == null)
						ReverseFlow.Value.Encode();

					ReverseFlow.FirstOccurrence.Data.CopyTo(data, idx + 1);
					ReverseFlow.BeginnigOfLastOccurrence.Data.CopyTo(data, idx + 4);
					ReverseFlow.EndOfLastOccurrence.Data.CopyTo(data, idx + 7);
					data[idx + 10] = ReverseFlow.Count.Data[0];
					ReverseFlow.Value.Data.CopyTo(data, idx + 11);
					break;

				case ResetEventsCodes.MeasurementWithoutChange:
					ev = MeasurementWithoutChange;

					if (MeasurementWithoutChange.FirstOccurrence.Data == null)
						MeasurementWithoutChange.FirstOccurrence.Encode();
					if (MeasurementWithoutChange.BeginnigOfLastOccurrence.Data == null)
						MeasurementWithoutChange.BeginnigOfLastOccurrence.Encode();
					if (MeasurementWithoutChange.EndOfLastOccurrence.Data == null)
						MeasurementWithoutChange.EndOfLastOccurrence.Encode();
					if (MeasurementWithoutChange.Duration.Data == null)
						MeasurementWithoutChange.Duration.Encode();
					if (MeasurementWithoutChange.Count.Data == null)
						MeasurementWithoutChange.Count.Encode();

					MeasurementWithoutChange.FirstOccurrence.Data.CopyTo(data, idx + 1);
					MeasurementWithoutChange.BeginnigOfLastOccurrence.Data.CopyTo(data, idx + 4);
					MeasurementWithoutChange.EndOfLastOccurrence.Data.CopyTo(data, idx + 7);
					data[idx + 10] = MeasurementWithoutChange.Count.Data[0];
					MeasurementWithoutChange.Duration.Data.CopyTo(data, idx + 11);
					break;

				case ResetEventsCodes.Leakage:
					ev = WaterLeakage;

					if (WaterLeakage.FirstOccurrence.Data == null)
						WaterLeakage.FirstOccurrence.Encode();
					if (WaterLeakage.BeginnigOfLastOccurrence.Data == null)
						WaterLeakage.BeginnigOfLastOccurrence.Encode();
					if (WaterLeakage.EndOfLastOccurrence.Data == null)
						WaterLeakage.EndOfLastOccurrence.Encode();
					if (WaterLeakage.Duration.Data == null)
						WaterLeakage.Duration.Encode();
					if (WaterLeakage.Count.Data == null)
						WaterLeakage.Count.Encode();
					if (WaterLeakage.Value.Data == null)
						WaterLeakage.Value.Encode();

					WaterLeakage.FirstOccurrence.Data.CopyTo(data, idx + 1);
					WaterLeakage.BeginnigOfLastOccurrence.Data.CopyTo(data, idx + 4);
					WaterLeakage.EndOfLastOccurrence.Data.CopyTo(data, idx + 7);
					data[idx + 10] = WaterLeakage.Count.Data[0];
					WaterLeakage.Duration.Data.CopyTo(data, idx + 11);
					WaterLeakage.Value.Data.CopyTo(data, idx + 13);
					break;

				case ResetEventsCodes.DeviceRemoved:
					ev = DeviceRemoved;

					if (DeviceRemoved.FirstOccurrence.Data == null)
						DeviceRemoved.FirstOccurrence.Encode();
					if (DeviceRemoved.BeginnigOfLastOccurrence.Data == null)
						DeviceRemoved.BeginnigOfLastOccurrence.Encode();
					if (DeviceRemoved.EndOfLastOccurrence.Data == null)
						DeviceRemoved.EndOfLastOccurrence.Encode();
					if (DeviceRemoved.Duration.Data == null)
						DeviceRemoved.Duration.Encode();
					if (DeviceRemoved.Count.Data == null)
						DeviceRemoved.Count.Encode();

					DeviceRemoved.FirstOccurrence.Data.CopyTo(data, idx + 1);
					DeviceRemoved.BeginnigOfLastOccurrence.Data.CopyTo(data, idx + 4);
					DeviceRemoved.EndOfLastOccurrence.Data.CopyTo(data, idx + 7);
					data[idx + 10] = DeviceRemoved.Count.Data[0];
					DeviceRemoved.Duration.Data.CopyTo(data, idx + 11);
					break;

				case ResetEventsCodes.MagneticField:
					ev = MagneticField;

					if (MagneticField.FirstOccurrence.Data == null)
						MagneticField.FirstOccurrence.Encode();
					if (MagneticField.BeginnigOfLastOccurrence.Data == null)
						MagneticField.BeginnigOfLastOccurrence.Encode();
					if (MagneticField.EndOfLastOccurrence.Data == null)
						MagneticField.EndOfLastOccurrence.Encode();
					if (MagneticField.Duration.Data == null)
						MagneticField.Duration.Encode();
					if (MagneticField.Count.Data == null)
						MagneticField.Count.Encode();

					MagneticField.FirstOccurrence.Data.CopyTo(data, idx + 1);
					MagneticField.BeginnigOfLastOccurrence.Data.CopyTo(data, idx + 4);
					MagneticField.EndOfLastOccurrence.Data.CopyTo(data, idx + 7);
					data[idx + 10] = MagneticField.Count.Data[0];
					MagneticField.Duration.Data.CopyTo(data, idx + 11);
					break;

				case ResetEventsCodes.BatteryPowerOverflow:
					ev = BatteryPowerOverflow;

					if (BatteryPowerOverflow.FirstOccurrence.Data == null)
						BatteryPowerOverflow.FirstOccurrence.Encode();
					if (BatteryPowerOverflow.Duration.Data == null)
						BatteryPowerOverflow.Duration.Encode();

					BatteryPowerOverflow.FirstOccurrence.Data.CopyTo(data, idx + 1);
					BatteryPowerOverflow.Duration.Data.CopyTo(data, idx + 4);
					break;

				case ResetEventsCodes.MaximumSpeedRotationExceeded:
					ev = MaximumSpeedRotationExceeded;

					if (MaximumSpeedRotationExceeded.FirstOccurrence.Data == null)
						MaximumSpeedRotationExceeded.FirstOccurrence.Encode();
					if (MaximumSpeedRotationExceeded.BeginnigOfLastOccurrence.Data == null)
						MaximumSpeedRotationExceeded.BeginnigOfLastOccurrence.Encode();
					if (MaximumSpeedRotationExceeded.EndOfLastOccurrence.Data == null)
						MaximumSpeedRotationExceeded.EndOfLastOccurrence.Encode();
					if (MaximumSpeedRotationExceeded.Duration.Data == null)
						MaximumSpeedRotationExceeded.Duration.Encode();
					if (MaximumSpeedRotationExceeded.Count.Data == null)
						MaximumSpeedRotationExceeded.Count.Encode();

					MaximumSpeedRotationExceeded.FirstOccurrence.Data.CopyTo(data, idx + 1);
					MaximumSpeedRotationExceeded.BeginnigOfLastOccurrence.Data.CopyTo(data, idx + 4);
					MaximumSpeedRotationExceeded.EndOfLastOccurrence.Data.CopyTo(data, idx + 7);
					data[idx + 10] = MaximumSpeedRotationExceeded.Count.Data[0];
					MaximumSpeedRotationExceeded.Duration.Data.CopyTo(data, idx + 11);
					break;

				case ResetEventsCodes.IncorrectTemperature:
					ev = IncorrectWorkTimeTemperature;

					if (IncorrectWorkTimeTemperature.FirstOccurrence.Data == null)
						IncorrectWorkTimeTemperature.FirstOccurrence.Encode();
					if (IncorrectWorkTimeTemperature.BeginnigOfLastOccurrence.Data == null)
						IncorrectWorkTimeTemperature.BeginnigOfLastOccurrence.Encode();
					if (IncorrectWorkTimeTemperature.EndOfLastOccurrence.Data == null)
						IncorrectWorkTimeTemperature.EndOfLastOccurrence.Encode();
					if (IncorrectWorkTimeTemperature.Duration.Data == null)
						IncorrectWorkTimeTemperature.Duration.Encode();
					if (IncorrectWorkTimeTemperature.Count.Data == null)
						IncorrectWorkTimeTemperature.Count.Encode();

					IncorrectWorkTimeTemperature.FirstOccurrence.Data.CopyTo(data, idx + 1);
					IncorrectWorkTimeTemperature.BeginnigOfLastOccurrence.Data.CopyTo(data, idx + 4);
					IncorrectWorkTimeTemperature.EndOfLastOccurrence.Data.CopyTo(data, idx + 7);
					data[idx + 10] = IncorrectWorkTimeTemperature.Count.Data[0];
					IncorrectWorkTimeTemperature.Duration.Data.CopyTo(data, idx + 11);
					break;

				case ResetEventsCodes.DeviceAccessError:
					ev = DeviceAccessError;

					if (DeviceAccessError.FirstOccurrence.Data == null)
						DeviceAccessError.FirstOccurrence.Encode();
					if (DeviceAccessError.BeginningOfLastOccurrence.Data == null)
						DeviceAccessError.BeginningOfLastOccurrence.Encode();
					if (DeviceAccessError.Count.Data == null)
						DeviceAccessError.Count.Encode();

					DeviceAccessError.FirstOccurrence.Data.CopyTo(data, idx + 1);
					DeviceAccessError.BeginningOfLastOccurrence.Data.CopyTo(data, idx + 4);
					data[idx + 7] = DeviceAccessError.Count.Data[0];
					break;

				case ResetEventsCodes.LowBatteryVoltage:
					ev = LowBatteryVoltage;

					if (LowBatteryVoltage.FirstOccurrence.Data == null)
						LowBatteryVoltage.FirstOccurrence.Encode();
					if (LowBatteryVoltage.BeginnigOfLastOccurrence.Data == null)
						LowBatteryVoltage.BeginnigOfLastOccurrence.Encode();
					if (LowBatteryVoltage.Duration.Data == null)
						LowBatteryVoltage.Duration.Encode();

					LowBatteryVoltage.FirstOccurrence.Data.CopyTo(data, idx + 1);
					LowBatteryVoltage.BeginnigOfLastOccurrence.Data.CopyTo(data, idx + 4);
					LowBatteryVoltage.Duration.Data.CopyTo(data, idx + 7);
					break;

				// An unknown code writes nothing and leaves the header byte zero, while the caller
				// still advances by that event's Length plus one.
				default:
					return;
			}

			// The header byte is the event Id with the two flag bytes ORed over it. The flag bits
			// must not overlap the Id bits, or DecodeEvent's 0x3F mask could not recover the code.
			data[idx] = (byte)ev.Id;
			// Flag values are encoded on demand, like the payload fields.
			if (ev.IsCurrentFlagSet.Data == null)
				ev.IsCurrentFlagSet.Encode();
			if (ev.IsStoredFlagSet.Data == null)
				ev.IsStoredFlagSet.Encode();

			data[idx] |= ev.IsCurrentFlagSet.Data[0];
			data[idx] |= ev.IsStoredFlagSet.Data[0];
		}


		/// <summary>
		/// Collects the non-null events into events in a fixed order, which becomes the record
		/// order in the frame, and returns the sum of their Length values. With no events it
		/// returns 0, and the frame holds only the header and whatever GetAlignedLength adds.
		/// </summary>
		private int GetEventsLength(List<EventBase> events)
		{
			int res = 0;

			if (MinimumFlow != null)
			{
				events.Add(MinimumFlow);
				res += MinimumFlow.Length;
			}

			if (MaximumFlow != null)
			{
				events.Add(MaximumFlow);
				res += MaximumFlow.Length;
			}

			if (ReverseFlow != null)
			{
				events.Add(ReverseFlow);
				res += ReverseFlow.Length;
			}

			if (MeasurementWithoutChange != null)
			{
				events.Add(MeasurementWithoutChange);
				res += MeasurementWithoutChange.Length;
			}

			if (WaterLeakage != null)
			{
				events.Add(WaterLeakage);
				res += WaterLeakage.Length;
			}

			if (DeviceRemoved != null)
			{
				events.Add(DeviceRemoved);
				res += DeviceRemoved.Length;
			}

			if (MagneticField != null)
			{
				events.Add(MagneticField);
				res += MagneticField.Length;
			}

			if (BatteryPowerOverflow != null)
			{
				events.Add(BatteryPowerOverflow);
				res += BatteryPowerOverflow.Length;
			}

			if (MaximumSpeedRotationExceeded != null)
			{
				events.Add(MaximumSpeedRotationExceeded);
				res += MaximumSpeedRotationExceeded.Length;
			}

			if (IncorrectWorkTimeTemperature != null)
			{
				events.Add(IncorrectWorkTimeTemperature);
				res += IncorrectWorkTimeTemperature.Length;
			}

			if (DeviceAccessError != null)
			{
				events.Add(DeviceAccessError);
				res += DeviceAccessError.Length;
			}

			if (LowBatteryVoltage != null)
			{
				events.Add(LowBatteryVoltage);
				res += LowBatteryVoltage.Length;
			}

			return res;
		}
	}
}
