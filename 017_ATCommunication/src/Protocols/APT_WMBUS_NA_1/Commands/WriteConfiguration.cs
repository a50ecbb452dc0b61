/*
 * Builds and parses the 74-byte configuration write command with CI field
 * ManufacturerSpecyfic_0xB3. After the ten-byte header and two AesVerify bytes, bytes 12 to 14
 * carry presence flags and a few settings. Each configuration field sits at a fixed offset between
 * 15 and 59 whether its flag is set or not, and bytes 60 to 73 are AesVerify padding. Decoding
 * fills a field object only when its flag is set. Encoding writes every field whose Data is set
 * and leaves the rest zero, so only the flags tell the receiver which values apply.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Commands.Bases;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.FieldGroups;
using AT.Communication.Protocols.Wmbus.Data;
using Apt.Utils.Conversion;
using AT.Prototypes;
using TimeZone = AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.TimeZone;
using LeakageThreshold = AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.FieldGroups.LeakageThreshold;
using MaximumFlowThreshold = AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.FieldGroups.MaximumFlowThreshold;
using MinimumFlowThreshold = AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.FieldGroups.MinimumFlowThreshold;
using ReverseVolumeThreshold = AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.FieldGroups.ReverseVolumeThreshold;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Commands
{
	public class WriteConfiguration : CommandBase
	{
		#region Public Properties

		/// <summary>
		/// The field objects are created once and never replaced; callers set values on them, and
		/// decoding writes into them.
		/// </summary>
		public SerialNumber SerialNumber { get; } = new SerialNumber();

		public DeviceDateTimeCorrection DeviceDateTimeCorrection { get; } = new DeviceDateTimeCorrection();

		public Volume Volume { get; } = new Volume();

		public ReadingsPeriod ReadingsPeriod { get; } = new ReadingsPeriod();

		public ReadingDateTime ReadingDateTime { get; } = new ReadingDateTime();

		public AutoResetEventsPeriods AutoResetEventsPeriods { get; } = new AutoResetEventsPeriods();

		public MinimumFlowThreshold MinimumFlowThreshold { get; } = new MinimumFlowThreshold();

		public MaximumFlowThreshold MaximumFlowThreshold { get; } = new MaximumFlowThreshold();

		public ReverseVolumeThreshold ReverseVolumeThreshold { get; } = new ReverseVolumeThreshold();

		public MeasurementWithoutChangeThreshold MeasurementWithoutChangeThreshold { get; } = new MeasurementWithoutChangeThreshold();

		public LeakageThreshold LeakageThreshold { get; } = new LeakageThreshold();

		public BatteryThreshold BatteryThreshold { get; } = new BatteryThreshold();

		public TimeZone TimeZone { get; } = new TimeZone();

		public bool IsShiftOfSummerTime { get; set; }

		public ResetSettings ResetSettings { get; set; }

		/// <summary>
		/// Each flag is one bit of byte 12 or 13; OnDecodeDecryptedData and
		/// OnEncodeWithoutEncryption use the same bit for each flag.
		/// </summary>
		public bool SerialNumberFlag { get; set; }

		public bool DeviceDateTimeFlag { get; set; }

		public bool VPerRevAndNumberOfPulsesFlag { get; set; }

		public bool ReadingsPeriodFlag { get; set; }

		public bool ReadingsDateTimeFlag { get; set; }

		public bool AutoResetEventsPeriodsFlag { get; set; }

		public bool TimeZoneFlag { get; set; }

		public bool IsSummerTime { get; set; }

		public bool BatteryThresholdFlag { get; set; }

		public bool MinimumFlowThresholdFlag { get; set; }

		public bool MaximumFlowThresholdFlag { get; set; }

		public bool ReverseVolumeThresholdFlag { get; set; }

		public bool MeasurementWithoutChangeThresholdFlag { get; set; }

		public bool LeakageThresholdFlag { get; set; }

		#endregion

		#region Construction

		public WriteConfiguration(CryptoEngineBase cryptoEngine, byte[] cryptographicKey, Address address, byte acc)
			: base(cryptoEngine, cryptographicKey, address, acc, CiFieldTypes.ManufacturerSpecyfic_0xB3)
		{
		}

		/// <summary>
		/// Used for instances that are filled by decoding, with address and access number taken
		/// from the header.
		/// </summary>
		public WriteConfiguration(CryptoEngineBase cryptoEngine, byte[] cryptoGraphicKey)
			: base(cryptoEngine, cryptoGraphicKey, CiFieldTypes.ManufacturerSpecyfic_0xB3)
		{
		}

		#endregion

		#region Protected & Private Methods

		protected override void OnDecodeDecryptedData(byte[] encodedData)
		{
			// The whole frame is required because fields are read at fixed offsets up to byte 59,
			// and the padding runs to byte 73.
			if (encodedData.Length < 74)
				throw new ArgumentOutOfRangeException(nameof(encodedData));

			// Byte 12 uses all eight bits from 0x80 down to 0x01; for example, 0xA2 sets
			// SerialNumberFlag, VPerRevAndNumberOfPulsesFlag and TimeZoneFlag.
			this.SerialNumberFlag = (encodedData[12] & 0x80) != 0;
			this.DeviceDateTimeFlag = (encodedData[12] & 0x40) != 0;
			this.VPerRevAndNumberOfPulsesFlag = (encodedData[12] & 0x20) != 0;
			this.ReadingsPeriodFlag = (encodedData[12] & 0x10) != 0;
			this.ReadingsDateTimeFlag = (encodedData[12] & 0x08) != 0;
			this.AutoResetEventsPeriodsFlag = (encodedData[12] & 0x04) != 0;
			this.TimeZoneFlag = (encodedData[12] & 0x02) != 0;
			this.IsSummerTime = (encodedData[12] & 0x01) != 0;

			// Byte 13 uses bits 0x40 down to 0x02; its 0x80 and 0x01 bits are not read.
			this.BatteryThresholdFlag = (encodedData[13] & 0x40) != 0;
			this.MinimumFlowThresholdFlag = (encodedData[13] & 0x20) != 0;
			this.MaximumFlowThresholdFlag = (encodedData[13] & 0x10) != 0;
			this.ReverseVolumeThresholdFlag = (encodedData[13] & 0x08) != 0;
			this.MeasurementWithoutChangeThresholdFlag = (encodedData[13] & 0x04) != 0;
			this.LeakageThresholdFlag = (encodedData[13] & 0x02) != 0;

			// Byte 14 holds the summer-time shift in its top bit and ResetSettings in its low
			// nibble; bits 0x70 are ignored.
			this.IsShiftOfSummerTime = (encodedData[14] & 0x80) != 0;
			this.ResetSettings = (ResetSettings)(encodedData[14] & 0x0F);

			// The index advances after every block whatever the flags say, so a cleared flag only
			// skips decoding and never shifts later fields.
			var index = 15;

			if (this.SerialNumberFlag)
				this.SerialNumber.Decode(encodedData, index);

			index += 4;

			if (this.DeviceDateTimeFlag)
				this.DeviceDateTimeCorrection.Decode(encodedData, index);

			index += 4;

			// Both fields get the same offset, 23, because encoding ORs them into a shared first
			// byte; the rest of NumberOfPulses follows in the same four-byte block.
			if (this.VPerRevAndNumberOfPulsesFlag)
			{
				this.Volume.VPerRev.Decode(encodedData, index);
				this.Volume.NumberOfPulses.Decode(encodedData, index);
			}

			index += 4;

			// ReadingsPeriod and Month share byte 27, and DayOfWeek and Hour share byte 29,
			// matching how encoding combines them.
			if (this.ReadingsPeriodFlag)
				this.ReadingsPeriod.Decode(encodedData, index);

			if (this.ReadingsDateTimeFlag)
			{
				this.ReadingDateTime.Month.Decode(encodedData, index);
				this.ReadingDateTime.DayOfMonth.Decode(encodedData, index + 1);
				this.ReadingDateTime.DayOfWeek.Decode(encodedData, index + 2);
				this.ReadingDateTime.Hour.Decode(encodedData, index + 2);
			}

			// The reading schedule takes bytes 27 to 29, so the six one-byte auto-reset periods
			// occupy bytes 30 to 35.
			index += 3;

			if (this.AutoResetEventsPeriodsFlag)
			{
				this.AutoResetEventsPeriods.Volume.Decode(encodedData, index);
				this.AutoResetEventsPeriods.MaximumMinimumFlow.Decode(encodedData, index + 1);
				this.AutoResetEventsPeriods.ReverseFlow.Decode(encodedData, index + 2);
				this.AutoResetEventsPeriods.MeasurementWithoutChange.Decode(encodedData, index + 3);
				this.AutoResetEventsPeriods.Leakage.Decode(encodedData, index + 4);
				this.AutoResetEventsPeriods.DeviceRemoved.Decode(encodedData, index + 5);
			}

			index += 6;

			// Each threshold group is two 2-byte values: minimum flow at 36, maximum flow at 40,
			// reverse volume at 44 and leakage at 54. Measurement without change has three 2-byte
			// values at 48 to 53.
			if (this.MinimumFlowThresholdFlag)
			{
				this.MinimumFlowThreshold.Duration.Decode(encodedData, index);
				this.MinimumFlowThreshold.Threshold.Decode(encodedData, index + 2);
			}

			index += 4;

			if (this.MaximumFlowThresholdFlag)
			{
				this.MaximumFlowThreshold.Duration.Decode(encodedData, index);
				this.MaximumFlowThreshold.Threshold.Decode(encodedData, index + 2);
			}

			index += 4;

			if (this.ReverseVolumeThresholdFlag)
			{
				this.ReverseVolumeThreshold.VolumeThreshold.Decode(encodedData, index);
				this.ReverseVolumeThreshold.FlowThreshold.Decode(encodedData, index + 2);
			}

			index += 4;

			if (this.MeasurementWithoutChangeThresholdFlag)
			{
				this.MeasurementWithoutChangeThreshold.VolumeDuringTheDay.Decode(encodedData, index);
				this.MeasurementWithoutChangeThreshold.VolumeDuringPeriod.Decode(encodedData, index + 2);
				this.MeasurementWithoutChangeThreshold.Period.Decode(encodedData, index + 4);
			}

			index += 6;

			if (this.LeakageThresholdFlag)
			{
				this.LeakageThreshold.Duration.Decode(encodedData, index);
				this.LeakageThreshold.Threshold.Decode(encodedData, index + 2);
			}

			index += 4;

			// After the leakage block the index is 58, so the battery threshold is at 58 and the
			// time zone at 59.
			if (this.BatteryThresholdFlag)
				this.BatteryThreshold.Decode(encodedData, index);

			if (this.TimeZoneFlag)
				this.TimeZone.Decode(encodedData, index + 1);
		}

		protected override byte[] OnEncodeWithoutEncryption()
		{
			// The buffer starts all zero, so any field without Data and any cleared flag bit stays
			// zero on the wire.
			var result = new byte[74];

			result[0] = (byte)this.CiField;
			result[1] = this.Acc;

			// The address is encoded on every call so bytes 2 to 9 match its current state; an
			// encoding error is rethrown.
			this.Address.Encode();

			if (this.Address.HasError)
				throw this.Address.Exception;

			Array.Copy(this.Address.EncodedData, 0, result, 2, this.Address.EncodedDataLength);

			result[10] = AesVerify;
			result[11] = AesVerify;

			// Flag bits are ORed into zeroed bytes independently of the fields, so a field with
			// Data is still written while its flag is clear.
			if (this.SerialNumberFlag)
				result[12] |= 0x80;

			if (this.DeviceDateTimeFlag)
				result[12] |= 0x40;

			if (this.VPerRevAndNumberOfPulsesFlag)
				result[12] |= 0x20;

			if (this.ReadingsPeriodFlag)
				result[12] |= 0x10;

			if (this.ReadingsDateTimeFlag)
				result[12] |= 0x08;

			if (this.AutoResetEventsPeriodsFlag)
				result[12] |= 0x04;

			if (this.TimeZoneFlag)
				result[12] |= 0x02;

			if (this.IsSummerTime)
				result[12] |= 0x01;

			if (this.BatteryThresholdFlag)
				result[13] |= 0x40;

			if (this.MinimumFlowThresholdFlag)
				result[13] |= 0x20;

			if (this.MaximumFlowThresholdFlag)
				result[13] |= 0x10;

			if (this.ReverseVolumeThresholdFlag)
				result[13] |= 0x08;

			if (this.MeasurementWithoutChangeThresholdFlag)
				result[13] |= 0x04;

			if (this.LeakageThresholdFlag)
				result[13] |= 0x02;

			if (this.IsShiftOfSummerTime)
				result[14] |= 0x80;

			// The 0x0F mask keeps ResetSettings in the low nibble, clear of the shift bit 0x80 set
			// just above.
			result[14] |= (byte)((byte)this.ResetSettings & 0x0F);

			var index = 15;

			// Exactly four bytes are copied, so the serial number's Data must hold at least four.
			if (this.SerialNumber.Data != null)
				Array.Copy(this.SerialNumber.Data, 0, result, index, 4);

			index += 4;

			if (this.DeviceDateTimeCorrection.Data != null)
				Array.Copy(this.DeviceDateTimeCorrection.Data, 0, result, index, 5);

			index += 4;

			// VPerRev and the first NumberOfPulses byte are both ORed into byte 23, so their bits
			// must not overlap.
			if (this.Volume.VPerRev.Data != null)
				result[index] |= this.Volume.VPerRev.Data[0];

			if (this.Volume.NumberOfPulses.Data != null)
			{
				result[index] |= this.Volume.NumberOfPulses.Data[0];
				Array.Copy(this.Volume.NumberOfPulses.Data, 1, result, index + 1, this.Volume.NumberOfPulses.Data.Length - 1);
			}

			index += 4;

			// Order matters here: ReadingsPeriod is assigned before Month is ORed into the same
			// byte 27, and reversing them would erase Month. DayOfWeek and Hour at byte 29 follow
			// the same rule.
			if (this.ReadingsPeriod.Data != null)
				result[index] = this.ReadingsPeriod.Data[0];

			if (this.ReadingDateTime.Month.Data != null)
				result[index] |= this.ReadingDateTime.Month.Data[0];

			if (this.ReadingDateTime.DayOfMonth.Data != null)
				result[index + 1] = this.ReadingDateTime.DayOfMonth.Data[0];

			if (this.ReadingDateTime.DayOfWeek.Data != null)
				result[index + 2] = this.ReadingDateTime.DayOfWeek.Data[0];

			if (this.ReadingDateTime.Hour.Data != null)
				result[index + 2] |= this.ReadingDateTime.Hour.Data[0];

			index += 3;

			// Each auto-reset period is a single byte, written to bytes 30 to 35.
			if (this.AutoResetEventsPeriods.Volume.Data != null)
				result[index] = this.AutoResetEventsPeriods.Volume.Data[0];

			if (this.AutoResetEventsPeriods.MaximumMinimumFlow.Data != null)
				result[index + 1] = this.AutoResetEventsPeriods.MaximumMinimumFlow.Data[0];

			if (this.AutoResetEventsPeriods.ReverseFlow.Data != null)
				result[index + 2] = this.AutoResetEventsPeriods.ReverseFlow.Data[0];

			if (this.AutoResetEventsPeriods.MeasurementWithoutChange.Data != null)
				result[index + 3] = this.AutoResetEventsPeriods.MeasurementWithoutChange.Data[0];

			if (this.AutoResetEventsPeriods.Leakage.Data != null)
				result[index + 4] = this.AutoResetEventsPeriods.Leakage.Data[0];

			if (this.AutoResetEventsPeriods.DeviceRemoved.Data != null)
				result[index + 5] = this.AutoResetEventsPeriods.DeviceRemoved.Data[0];

			index += 6;

			// Two-byte values are copied in Data order, so each Data needs at least two bytes.
			if (this.MinimumFlowThreshold.Duration.Data != null)
			{
				result[index] = this.MinimumFlowThreshold.Duration.Data[0];
				result[index + 1] = this.MinimumFlowThreshold.Duration.Data[1];
			}

			if (this.MinimumFlowThreshold.Threshold.Data != null)
			{
				result[index + 2] = this.MinimumFlowThreshold.Threshold.Data[0];
				result[index + 3] = this.MinimumFlowThreshold.Threshold.Data[1];
			}

			index += 4;

			if (this.MaximumFlowThreshold.Duration.Data != null)
			{
				result[index] = this.MaximumFlowThreshold.Duration.Data[0];
				result[index + 1] = this.MaximumFlowThreshold.Duration.Data[1];
			}

			if (this.MaximumFlowThreshold.Threshold.Data != null)
			{
				result[index + 2] = this.MaximumFlowThreshold.Threshold.Data[0];
				result[index + 3] = this.MaximumFlowThreshold.Threshold.Data[1];
			}

			index += 4;

			if (this.ReverseVolumeThreshold.VolumeThreshold.Data != null)
			{
				result[index] = this.ReverseVolumeThreshold.VolumeThreshold.Data[0];
				result[index + 1] = this.ReverseVolumeThreshold.VolumeThreshold.Data[1];
			}

			if (this.ReverseVolumeThreshold.FlowThreshold.Data != null)
			{
				result[index + 2] = this.ReverseVolumeThreshold.FlowThreshold.Data[0];
				result[index + 3] = this.ReverseVolumeThreshold.FlowThreshold.Data[1];
			}

			index += 4;

			if (this.MeasurementWithoutChangeThreshold.VolumeDuringTheDay.Data != null)
			{
				result[index] = this.MeasurementWithoutChangeThreshold.VolumeDuringTheDay.Data[0];
				result[index + 1] = this.MeasurementWithoutChangeThreshold.VolumeDuringTheDay.Data[1];
			}

			if (this.MeasurementWithoutChangeThreshold.VolumeDuringPeriod.Data != null)
			{
				result[index + 2] = this.MeasurementWithoutChangeThreshold.VolumeDuringPeriod.Data[0];
				result[index + 3] = this.MeasurementWithoutChangeThreshold.VolumeDuringPeriod.Data[1];
			}

			if (this.MeasurementWithoutChangeThreshold.Period.Data != null)
			{
				result[index + 4] = this.MeasurementWithoutChangeThreshold.Period.Data[0];
				result[index + 5] = this.MeasurementWithoutChangeThreshold.Period.Data[1];
			}

			index += 6;
	
			if (this.LeakageThreshold.Duration.Data != null)
			{
				result[index] = this.LeakageThreshold.Duration.Data[0];
				result[index + 1] = this.LeakageThreshold.Duration.Data[1];
			}

			if (this.LeakageThreshold.Threshold.Data != null)
			{
				result[index + 2] = this.LeakageThreshold.Threshold.Data[0];
				result[index + 3] = this.LeakageThreshold.Threshold.Data[1];
			}

			index += 4;

			// Unlike the other fields, the battery threshold and time zone are encoded on demand
			// when Data is null, so bytes 58 and 59 come from the objects instead of staying zero.
			if (this.BatteryThreshold.Data == null)
				this.BatteryThreshold.Encode();

			result[index] = this.BatteryThreshold.Data[0];

			if (this.TimeZone.Data == null)
				this.TimeZone.Encode();

			result[index + 1] = this.TimeZone.Data[0];

			// Here index + 2 is 60, so the 14 AesVerify bytes fill bytes 60 to 73, exactly to the
			// end of the frame.
			result.Fill(index + 2, 14, AesVerify);

			return result;
		}

		protected override void VerifyDecryption(byte[] decryptedData)
		{
			// Only bytes 10 and 11 and the first four padding bytes, 60 to 63, are checked; any
			// mismatch is reported as an invalid encryption key.
			if (decryptedData[10] != AesVerify || decryptedData[11] != AesVerify)
				throw ExceptionFactory.CreateInvalidEncryptionKeyException();

			for (var i = 60; i < 64; i++)
				if (decryptedData[i] != AesVerify)
					throw ExceptionFactory.CreateInvalidEncryptionKeyException();
		}

		#endregion
	}
}
