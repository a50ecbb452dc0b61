/*
 * Converts the decrypted diagnostic answer to and from a fixed 98-byte layout. The layout holds a
 * header, a timestamp, a set of meter, battery, signal, counter and version fields, three event
 * records and two radio power bytes. Decoding first checks the length, then has each field object
 * parse itself at its fixed offset. The event records are parsed in whatever order their codes
 * appear. Encoding fills a zeroed buffer at the same offsets, encoding any field whose Data is
 * still null, and writes the events in a fixed order. VerifyDecryption uses the AesVerify bytes
 * written at the header and tail.
 */
using System;


using Apt.Utils.Conversion;
using AT.Prototypes;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Answers.Bases;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Data.Events;
using AT.Communication.Protocols.Wmbus.Data;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Answers
{
	/// <summary>
	/// Each field property is created once and never replaced, so decoding and encoding both work
	/// by mutating these shared field objects rather than assigning new ones.
	/// </summary>
	public class ReadDiagnosticParameters : AnswerBase
	{
		#region Properties

		public UInt32 TimeStamp2000
		{
			get;
			private set;
		}

		public VPerRev VPerRev { get; } = new VPerRev(4);

		public NumberOfPulses Volume { get; } = new NumberOfPulses();

		public NumberOfReversePulses NumberOfReversePulses { get; } = new NumberOfReversePulses();

		public Flow Flow { get; } = new Flow();

		public BatteryVoltage BatteryVoltage { get; } = new BatteryVoltage();

		public BatteryEnergy BatteryEnergy { get; } = new BatteryEnergy();

		public BatteryLevel BatteryState { get; } = new BatteryLevel();

		public DeviceTemperature Temperature { get; } = new DeviceTemperature();

		public WorkTime WorkTime_15_10 { get; } = new WorkTime(FieldsNumbers.WorkTime_15_10);

		public WorkTime WorkTime_10_15 { get; } = new WorkTime(FieldsNumbers.WorkTime_10_15);

		public WorkTime WorkTime_15_25 { get; } = new WorkTime(FieldsNumbers.WorkTime_15_25);

		public WorkTime WorkTime_25_30 { get; } = new WorkTime(FieldsNumbers.WorkTime_25_30);

		public WorkTime WorkTime_30_60 { get; } = new WorkTime(FieldsNumbers.WorkTime_30_60);

		public WorkTime WorkTimeOutOfRange_15_60 { get; } = new WorkTime(FieldsNumbers.WorkTimeOutOfRange_15_60);

		public SignalLevel Signal1Level { get; } = new SignalLevel(FieldsNumbers.Signal1Level);

		public SignalLevel Signal2Level { get; } = new SignalLevel(FieldsNumbers.Signal2Level);

		public SignalLevel Signal3Level { get; } = new SignalLevel(FieldsNumbers.Signal3Level);

		public SignalLevel Signal1MinLevel { get; } = new SignalLevel(FieldsNumbers.Signal1MinLevel);

		public SignalLevel Signal2MinLevel { get; } = new SignalLevel(FieldsNumbers.Signal2MinLevel);

		public SignalLevel Signal3MinLevel { get; } = new SignalLevel(FieldsNumbers.Signal3MinLevel);

		public SignalLevel Signal1MaxLevel { get; } = new SignalLevel(FieldsNumbers.Signal1MaxLevel);

		public SignalLevel Signal2MaxLevel { get; } = new SignalLevel(FieldsNumbers.Signal2MaxLevel);

		public SignalLevel Signal3MaxLevel { get; } = new SignalLevel(FieldsNumbers.Signal3MaxLevel);

		public SignalLevel Signal1ThresholdLevel { get; } = new SignalLevel(FieldsNumbers.Signal1ThresholdLevel);

		public SignalLevel Signal2ThresholdLevel { get; } = new SignalLevel(FieldsNumbers.Signal2ThresholdLevel);

		public SignalLevel Signal3ThresholdLevel { get; } = new SignalLevel(FieldsNumbers.Signal3ThresholdLevel);

		public CurrentTipPosition CurrentTipPosition { get; } = new CurrentTipPosition();

		public PreviousTipPosition PreviousTipPosition { get; } = new PreviousTipPosition();

		public TotalTransmissionsCount TotalTransmisionsCount { get; } = new TotalTransmissionsCount();

		public TotalSentFrames TotalSentFrames { get; } = new TotalSentFrames();

		public NumberOfCredits NumberOfCredits { get; } = new NumberOfCredits();

		public NumberOfListeningCredits NumberOfListeningCredits { get; } = new NumberOfListeningCredits();

		public FirmwareVersion FirmwareVersion { get; } = new FirmwareVersion();

		public HardwareVersion HardwareVersion { get; } = new HardwareVersion();

		public BootloaderVersion BootloaderVersion { get; } = new BootloaderVersion();

		public ProcessorReset ProcessorReset { get; } = new ProcessorReset();

		public TipError TipError { get; } = new TipError();

		public ProgramError ProgramError { get; } = new ProgramError();

		public RadioSignalPower RadioSignalPower { get; } = new RadioSignalPower();

		public RadioNoisePower RadioNoisePower { get; } = new RadioNoisePower();

		#endregion Properties

		#region Constructors

		/// <summary>
		/// Passes the key, address and the 0xA4 manufacturer-specific CI field to the base class,
		/// which drives encryption and calls the overrides below.
		/// </summary>
		public ReadDiagnosticParameters(CryptoEngineBase cryptoEngine, byte[] cryptographicKey, Address address)
			: base(cryptoEngine, cryptographicKey, address, 0, CiFieldTypes.ManufacturerSpecyfic_0xA4)
		{

		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Reads every field from its fixed offset in the decrypted payload, so the offsets here
		/// must stay in step with OnEncodeWithoutEncryption.
		/// </summary>
		protected override void OnDecodeDecryptedData(byte[] data)
		{
			// 98 is the full size of the layout, matching the buffer built by the encoder;
			// anything shorter is rejected before any field is touched.
			if (data.Length < 98)
				throw new ArgumentOutOfRangeException("data");

			// Reads 4 bytes at offset 4 with the same flag the encoder uses when writing them
			// back.
			TimeStamp2000 = BitConverterExtension.ToUInt32(data, 4, 4, true);

			// Both fields start at byte 8: VPerRev and Volume share it. The encoder ORs their
			// first bytes together there, so any bits set by both fields would merge.
			VPerRev.Decode(data, 8);
			Volume.Decode(data, 8);

			NumberOfReversePulses.Decode(data, 12);

			Flow.Decode(data, 14);

			BatteryVoltage.Decode(data, 16);
			BatteryEnergy.Decode(data, 18);
			BatteryState.Decode(data, 22);

			Temperature.Decode(data, 23);

			WorkTime_15_10.Decode(data, 25);
			WorkTime_10_15.Decode(data, 28);
			WorkTime_15_25.Decode(data, 31);
			WorkTime_25_30.Decode(data, 34);
			WorkTime_30_60.Decode(data, 37);
			WorkTimeOutOfRange_15_60.Decode(data, 40);

			Signal1Level.Decode(data, 43);
			Signal2Level.Decode(data, 44);
			Signal3Level.Decode(data, 45);
			Signal1MinLevel.Decode(data, 46);
			Signal2MinLevel.Decode(data, 47);
			Signal3MinLevel.Decode(data, 48);
			Signal1MaxLevel.Decode(data, 49);
			Signal2MaxLevel.Decode(data, 50);
			Signal3MaxLevel.Decode(data, 51);
			Signal1ThresholdLevel.Decode(data, 52);
			Signal2ThresholdLevel.Decode(data, 53);
			Signal3ThresholdLevel.Decode(data, 54);

			// Byte 55 is shared the same way: both tip positions decode from it, and the encoder
			// ORs their first bytes into it.
			CurrentTipPosition.Decode(data, 55);
			PreviousTipPosition.Decode(data, 55);

			TotalTransmisionsCount.Decode(data, 56);
			TotalSentFrames.Decode(data, 58);
			NumberOfCredits.Decode(data, 60);
			NumberOfListeningCredits.Decode(data, 61);

			FirmwareVersion.Decode(data, 62);
			HardwareVersion.Decode(data, 66);
			BootloaderVersion.Decode(data, 68);

			// Bytes 70 to 93 hold a run of event records; each starts with a header byte carrying
			// the event code and flags.
			Int32 idx = 70;

			// The loop ends either when DecodeEvent advances idx past 93 or when it meets an
			// unknown code and forces idx to 94. Events may therefore appear in any order, and a
			// record that is absent simply leaves its field object unchanged.
			while (idx < 94)
				DecodeEvent(data, ref idx);

			// Byte 94 is not read outside the event loop; the radio values sit at 95 and 96, just
			// before the trailing AesVerify byte.
			RadioSignalPower.Decode(data, 95);
			RadioNoisePower.Decode(data, 96);
		}

		/// <summary>
		/// Builds the plaintext that the base class encrypts. The buffer starts all zero, so any
		/// byte not written stays zero and the OR operations below start from a clean byte.
		/// </summary>
		protected override byte[] OnEncodeWithoutEncryption()
		{
			byte[] buffer = new byte[98];

			// Bytes 2, 3 and 97 all carry AesVerify, which is the pattern VerifyDecryption checks
			// after decryption.
			buffer[0] = (byte)CiField;
			buffer[1] = Acc;
			buffer[2] = AesVerify;
			buffer[3] = AesVerify;

			BitConverterExtension.GetBytes(TimeStamp2000, 4, true, buffer, 4);

			// Each field is encoded only when it has no Data yet. Data already present, for
			// example from an earlier Decode or Encode, is copied as is.
			if (VPerRev.Data == null)
				VPerRev.Encode();

			// OR rather than assignment because Volume writes into the same byte next; the order
			// of the two ORs does not change the result.
			buffer[8] |= VPerRev.Data[0];

			if (Volume.Data == null)
				Volume.Encode();

			buffer[8] |= Volume.Data[0];
			buffer[9] = Volume.Data[1];
			buffer[10] = Volume.Data[2];
			buffer[11] = Volume.Data[3];

			if (NumberOfReversePulses.Data == null)
				NumberOfReversePulses.Encode();

			Array.Copy(NumberOfReversePulses.Data, 0, buffer, 12, 2);

			if (Flow.Data == null)
				Flow.Encode();

			Array.Copy(Flow.Data, 0, buffer, 14, 2);

			if (BatteryVoltage.Data == null)
				BatteryVoltage.Encode();

			Array.Copy(BatteryVoltage.Data, 0, buffer, 16, 2);

			if (BatteryEnergy.Data == null)
				BatteryEnergy.Encode();

			Array.Copy(BatteryEnergy.Data, 0, buffer, 18, 4);

			if (BatteryState.Data == null)
				BatteryState.Encode();

			buffer[22] = BatteryState.Data[0];

			if (Temperature.Data == null)
				Temperature.Encode();

			Array.Copy(Temperature.Data, 0, buffer, 23, 2);

			if (WorkTime_15_10.Data == null)
				WorkTime_15_10.Encode();

			if (WorkTime_10_15.Data == null)
				WorkTime_10_15.Encode();

			if (WorkTime_15_25.Data == null)
				WorkTime_15_25.Encode();

			if (WorkTime_25_30.Data == null)
				WorkTime_25_30.Encode();

			if (WorkTime_30_60.Data == null)
				WorkTime_30_60.Encode();

			if (WorkTimeOutOfRange_15_60.Data == null)
				WorkTimeOutOfRange_15_60.Encode();

			// Each work-time field takes 3 bytes, giving back-to-back slots at 25, 28, 31, 34, 37
			// and 40 that end just before the signal bytes at 43.
			Array.Copy(WorkTime_15_10.Data, 0, buffer, 25, 3);
			Array.Copy(WorkTime_10_15.Data, 0, buffer, 28, 3);
			Array.Copy(WorkTime_15_25.Data, 0, buffer, 31, 3);
			Array.Copy(WorkTime_25_30.Data, 0, buffer, 34, 3);
			Array.Copy(WorkTime_30_60.Data, 0, buffer, 37, 3);
			Array.Copy(WorkTimeOutOfRange_15_60.Data, 0, buffer, 40, 3);

			if (Signal1Level.Data == null)
				Signal1Level.Encode();

			if (Signal2Level.Data == null)
				Signal2Level.Encode();

			if (Signal3Level.Data == null)
				Signal3Level.Encode();

			if (Signal1MinLevel.Data == null)
				Signal1MinLevel.Encode();

			if (Signal2MinLevel.Data == null)
				Signal2MinLevel.Encode();

			if (Signal3MinLevel.Data == null)
				Signal3MinLevel.Encode();

			if (Signal1MaxLevel.Data == null)
				Signal1MaxLevel.Encode();

			if (Signal2MaxLevel.Data == null)
				Signal2MaxLevel.Encode();

			if (Signal3MaxLevel.Data == null)
				Signal3MaxLevel.Encode();

			if (Signal1ThresholdLevel.Data == null)
				Signal1ThresholdLevel.Encode();

			if (Signal2ThresholdLevel.Data == null)
				Signal2ThresholdLevel.Encode();

			if (Signal3ThresholdLevel.Data == null)
				Signal3ThresholdLevel.Encode();

			buffer[43] = Signal1Level.Data[0];
			buffer[44] = Signal2Level.Data[0];
			buffer[45] = Signal3Level.Data[0];
			buffer[46] = Signal1MinLevel.Data[0];
			buffer[47] = Signal2MinLevel.Data[0];
			buffer[48] = Signal3MinLevel.Data[0];
			buffer[49] = Signal1MaxLevel.Data[0];
			buffer[50] = Signal2MaxLevel.Data[0];
			buffer[51] = Signal3MaxLevel.Data[0];
			buffer[52] = Signal1ThresholdLevel.Data[0];
			buffer[53] = Signal2ThresholdLevel.Data[0];
			buffer[54] = Signal3ThresholdLevel.Data[0];

			if (CurrentTipPosition.Data == null)
				CurrentTipPosition.Encode();

			if (PreviousTipPosition.Data == null)
				PreviousTipPosition.Encode();

			// One byte holds both tip positions, so their encoded bits are combined with OR.
			buffer[55] = (byte)(CurrentTipPosition.Data[0] | PreviousTipPosition.Data[0]);

			if (TotalTransmisionsCount.Data == null)
				TotalTransmisionsCount.Encode();

			if (TotalSentFrames.Data == null)
				TotalSentFrames.Encode();

			if (NumberOfCredits.Data == null)
				NumberOfCredits.Encode();

			if (NumberOfListeningCredits.Data == null)
				NumberOfListeningCredits.Encode();

			Array.Copy(TotalTransmisionsCount.Data, 0, buffer, 56, 2);
			Array.Copy(TotalSentFrames.Data, 0, buffer, 58, 2);
			buffer[60] = NumberOfCredits.Data[0];
			buffer[61] = NumberOfListeningCredits.Data[0];

			if (FirmwareVersion.Data == null)
				FirmwareVersion.Encode();

			if (HardwareVersion.Data == null)
				HardwareVersion.Encode();

			if (BootloaderVersion.Data == null)
				BootloaderVersion.Encode();

			Array.Copy(FirmwareVersion.Data, 0, buffer, 62, 4);
			Array.Copy(HardwareVersion.Data, 0, buffer, 66, 2);
			Array.Copy(BootloaderVersion.Data, 0, buffer, 68, 2);

			// Events are written in a fixed order. With a 1-byte header and bodies of 3+3+2, 3+3+1
			// and 3+3+1 bytes, ProcessorReset spans 70 to 78, TipError 79 to 86 and ProgramError
			// 87 to 94.
			EncodeEvent(ResetEventsCodes.ProcessorReset, buffer, 70);
			EncodeEvent(ResetEventsCodes.TipError, buffer, 79);
			EncodeEvent(ResetEventsCodes.ProgramError, buffer, 87);

			if (RadioSignalPower.Data == null)
				RadioSignalPower.Encode();

			if (RadioNoisePower.Data == null)
				RadioNoisePower.Encode();

			buffer[95] = RadioSignalPower.Data[0];
			buffer[96] = RadioNoisePower.Data[0];

			// The closing AesVerify byte is the last byte of the buffer, index 97, which
			// VerifyDecryption reads as data.Length - 1.
			buffer[97] = AesVerify;

			return buffer;
		}

		/// <summary>
		/// Parses one event record at idx and moves idx to the next record. This works together
		/// with the loop in OnDecodeDecryptedData, which stops once idx reaches 94.
		/// </summary>
		private void DecodeEvent(Byte[] data, ref Int32 idx)
		{
			EventBase evt;

			// Only the low six bits select the event; the upper two bits are left for the flag
			// fields decoded below.
			switch ((ResetEventsCodes)(data[idx] & 0x3F))
			{
				case ResetEventsCodes.ProcessorReset:
					ProcessorReset.FirstOccurrence.Decode(data, idx + 1);
					ProcessorReset.LastOccurrence.Decode(data, idx + 4);
					ProcessorReset.Count.Decode(data, idx + 7);

					evt = ProcessorReset;
					break;

				case ResetEventsCodes.TipError:
					TipError.FirstOccurrence.Decode(data, idx + 1);
					TipError.LastOccurrence.Decode(data, idx + 4);
					TipError.Count.Decode(data, idx + 7);

					evt = TipError;
					break;

				case ResetEventsCodes.ProgramError:
					ProgramError.FirstOccurrence.Decode(data, idx + 1);
					ProgramError.LastOccurrence.Decode(data, idx + 4);
					ProgramError.Count.Decode(data, idx + 7);

					evt = ProgramError;
					break;

				// An unrecognised code cannot be sized, so the rest of the event area is skipped
				// by jumping idx straight to the loop limit.
				default:
					idx = 94;
					return;
			}

			// Both flags are parsed from the same header byte as the code. Each flag field is
			// expected to pick its own bit out of that byte.
			evt.IsCurrentFlagSet.Decode(data, idx);
			evt.IsStoredFlagSet.Decode(data, idx);

			// The step is the event's Length plus the header byte. For the records to line up with
			// the encoder's slots at 70, 79 and 87, Length must match each event's body size.
			idx += evt.Length + 1;
		}

		/// <summary>
		/// Writes one event record at idx: the body first, then the header byte built from the
		/// event Id and the two flags. An unknown code writes nothing.
		/// </summary>
		private void EncodeEvent(ResetEventsCodes code, Byte[] data, Int32 idx)
		{
			EventBase evt;

			switch (code)
			{
				case ResetEventsCodes.ProcessorReset:
					if (ProcessorReset == null)
						return;

					evt = ProcessorReset;

					if (ProcessorReset.FirstOccurrence.Data == null)
						ProcessorReset.FirstOccurrence.Encode();

					if (ProcessorReset.LastOccurrence.Data == null)
						ProcessorReset.LastOccurrence.Encode();

					if (ProcessorReset.Count.Data == null)
						ProcessorReset.Count.Encode();

					// The ProcessorReset count is copied as 2 bytes, while the TipError and
					// ProgramError counts below occupy a single byte at idx + 7.
					Array.Copy(ProcessorReset.FirstOccurrence.Data, 0, data, idx + 1, 3);
					Array.Copy(ProcessorReset.LastOccurrence.Data, 0, data, idx + 4, 3);
					Array.Copy(ProcessorReset.Count.Data, 0, data, idx + 7, 2);
					break;

				case ResetEventsCodes.TipError:
					if (TipError == null)
						return;

					evt = TipError;

					if (TipError.FirstOccurrence.Data == null)
						TipError.FirstOccurrence.Encode();

					if (TipError.LastOccurrence.Data == null)
						TipError.LastOccurrence.Encode();

					if (TipError.Count.Data == null)
						TipError.Count.Encode();

					Array.Copy(TipError.FirstOccurrence.Data, 0, data, idx + 1, 3);
					Array.Copy(TipError.LastOccurrence.Data, 0, data, idx + 4, 3);
					data[idx + 7] = TipError.Count.Data[0];
					break;

				case ResetEventsCodes.ProgramError:
					if (ProgramError == null)
						return;

					evt = ProgramError;

					if (ProgramError.FirstOccurrence.Data == null)
						ProgramError.FirstOccurrence.Encode();

					if (ProgramError.LastOccurrence.Data == null)
						ProgramError.LastOccurrence.Encode();

					if (ProgramError.Count.Data == null)
						ProgramError.Count.Encode();

					Array.Copy(ProgramError.FirstOccurrence.Data, 0, data, idx + 1, 3);
					Array.Copy(ProgramError.LastOccurrence.Data, 0, data, idx + 4, 3);
					data[idx + 7] = ProgramError.Count.Data[0];
					break;

				default:
					return;
			}

			// The header is assigned, not ORed, so it first resets to the Id alone; the flags are
			// then ORed onto it.
			data[idx] = (byte)evt.Id;

			if (evt.IsCurrentFlagSet.Data == null)
				evt.IsCurrentFlagSet.Encode();

			if (evt.IsStoredFlagSet.Data == null)
				evt.IsStoredFlagSet.Encode();

			data[idx] |= evt.IsCurrentFlagSet.Data[0];
			data[idx] |= evt.IsStoredFlagSet.Data[0];
		}

		/// <summary>
		/// Runs on the decrypted payload. A wrong key produces bytes that almost never match
		/// AesVerify at all three positions, so a mismatch is reported as an invalid encryption key
		/// rather than as a malformed answer.
		/// </summary>
		protected override void VerifyDecryption(byte[] data)
		{
			// The check reads indexes 2, 3 and the final byte, so it needs at least four bytes of
			// data.
			if (data[2] != AesVerify || data[3] != AesVerify || data[data.Length - 1] != AesVerify)
				throw ExceptionFactory.CreateInvalidEncryptionKeyException();
		}
		#endregion
	}
}
