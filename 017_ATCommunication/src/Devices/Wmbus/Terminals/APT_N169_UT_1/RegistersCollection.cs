/*
 * Decodes wireless M-Bus frames for one terminal type into a fixed set of registers, which
 * GetRegisters builds and which are looked up by number. Decode(Frame) makes sure the frame's
 * application data is decoded, and OnDecode then passes each non-filler parameter to
 * Decode(Parameter). That method picks a target register from the data and value information
 * blocks (value type, storage, subunit, data field width) and hands the parameter to that
 * register's own Decode. Manufacturer-specific parameters go through DecodeManufacturerSpecific
 * instead. Apart from a null frame, exceptions raised while decoding are stored in Error rather
 * than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Events;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Thresholds;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.WmbusParameters;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using AT.Communication.Registers.Helpers;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1
{
	public class RegistersCollection : AT.Communication.Registers.RegistersCollection
	{
		#region Fields

		/// <summary>
		/// Built in the constructor over this collection, with a predicate that returns true for
		/// every argument; the same instance is given to FrameConfigurationApa and
		/// FrameConfigurationDiagnostic in GetRegisters.
		/// </summary>
		private readonly IValuesProvider<byte> _availableRegisterNumbersInT1Mode;
		private readonly UnsupportedRegisters _unsupportedRegisters;

		#endregion

		#region Properties

		public override UnsupportedRegisters UnsupportedRegisters => _unsupportedRegisters;

		#endregion

		#region	Constructors

		/// <summary>
		/// A null argument throws at once, so _unsupportedRegisters is never null in
		/// DecodeManufacturerSpecific.
		/// </summary>
		public RegistersCollection (UnsupportedRegisters unsupportedRegisters)
		{
			if (unsupportedRegisters == null)
				throw new ArgumentNullException ("unsupportedRegisters");

			_unsupportedRegisters = unsupportedRegisters;
			_availableRegisterNumbersInT1Mode = new AvailableRegistersNumbersProvider(this, r => true);
		}

		#endregion

		#region Methods

		/// <summary>
		/// The null check sits outside the try, so a null frame reaches the caller; any exception
		/// inside the try, including ones from register decoding, ends up in Error.
		/// </summary>
		public void Decode (Frame frame)
		{
			if (frame == null)
				throw new ArgumentNullException ("frame");

			try {
				// Application data is decoded only when it is missing, so a frame that was already
				// decoded is not decoded again.
				if (frame.ApplicationData == null)
					frame.DecodeApplicationData ();

				// The frame's own exception is rethrown so that the catch below records it in
				// Error.
				if (frame.HasError)
					throw frame.Exception;

				// A frame that decodes without error but has no application data is left alone,
				// and Error is not set.
				if (frame.ApplicationData == null)
					return;

				OnDecode (frame);
			}
			catch (Exception e) {
				Error = e;
			}
		}

		/// <summary>
		/// At most one register is chosen; when no case matches, register stays null and the
		/// parameter is dropped without error.
		/// </summary>
		internal void Decode (Parameter parameter)
		{
			IWmbusRegister register = null;

			// A manufacturer-specific DIF takes precedence, so the VIB is not examined for it.
			if (parameter.DIB.SpecialFunction == DifSpecialFunctions.ManufactureSpecific) {
				DecodeManufacturerSpecific (parameter);
				return;
			}
			// Parameters without a VIB pick no register.
			if (! parameter.DIB.NoVib) {
				switch (parameter.VIB.ValueType) {
					case ValueTypes.Unknown:
						// For an unknown value type only the manufacturer-specific VIF code is
						// decoded; register stays null, so the call at the end does nothing.
						if (parameter.VIB.VifCode == VIF_CODES.VIF_MANUFACTURER_SPECIFIC)
							DecodeManufacturerSpecific (parameter);
						break;
					// This case returns because DecodeManufacturerSpecific routes device-specific
					// error flags to DeviceEvents itself.
					case ValueTypes.ErrorFlagsBinary:
						DecodeManufacturerSpecific (parameter);
						return;
					case ValueTypes.Volume:
						// A negative-accumulation VIFE is checked before storage, so storage 0 or
						// 8 with that VIFE still maps to a backward register; subunits other than
						// 0 and 1 are ignored.
						if (parameter.VIB.VifeCombinableType == VifeCombinableTypes.VIFE_ACCUMULATION_NEGATIVE_CONTRIBUTION) {
							if (parameter.DIB.Subunit == 0)
								register = InternalGetOrCreateRegister(RegisterCodes.NumberOfPulsesBackward1);
							else if (parameter.DIB.Subunit == 1)
								register = InternalGetOrCreateRegister(RegisterCodes.NumberOfPulsesBackward2);
						}
						else if (parameter.DIB.Storage == 0) {
							// For example, storage 0 with subunit 1 and no negative VIFE selects
							// NumberOfPulses2.
							if (parameter.DIB.Subunit == 0)
								register = InternalGetOrCreateRegister(RegisterCodes.NumberOfPulses1);
							else if (parameter.DIB.Subunit == 1)
								register = InternalGetOrCreateRegister(RegisterCodes.NumberOfPulses2);
						}
						else if (parameter.DIB.Storage == 8) {
							// Storage 8 carries the pulse history; subunit 0 selects
							// PulseHistoryCount1.
							if (parameter.DIB.Subunit == 0)
								register = InternalGetOrCreateRegister(RegisterCodes.PulseHistoryCount1);
							else if (parameter.DIB.Subunit == 1)
								register = InternalGetOrCreateRegister(RegisterCodes.PulseHistoryCount2);
						}
						break;
					case ValueTypes.OperatingTime:
						// Operating time maps to BatteryLife only when the unit is days.
						if (parameter.VIB.Unit == Units.TimeDays)
							register = InternalGetOrCreateRegister(RegisterCodes.BatteryLife);
						break;
					case ValueTypes.Datetime:
						if (parameter.DIB.Storage == 0) {
							// The current clock is chosen by data field width: a 32-bit field
							// selects ClockMbus4B, and widths other than 16, 32 or 48 bits select
							// no register.
							switch (parameter.DIB.DataField.Type) {
								case DataFieldTypes.DIF_16_BIT_INTEGER:
									register = InternalGetOrCreateRegister(RegisterCodes.ClockMbus2B);
									break;
								case DataFieldTypes.DIF_32_BIT_INTEGER:
									register = InternalGetOrCreateRegister(RegisterCodes.ClockMbus4B);
									break;
								case DataFieldTypes.DIF_48_BIT_INTEGER:
									register = InternalGetOrCreateRegister(RegisterCodes.ClockMbus6B);
									break;
							}
						}
						else if (parameter.DIB.Storage == 8) {
							// With storage 8 the date belongs to the pulse history of the given
							// subunit.
							if (parameter.DIB.Subunit == 0)
								register = InternalGetOrCreateRegister(RegisterCodes.PulseHistoryDate1);
							else if (parameter.DIB.Subunit == 1)
								register = InternalGetOrCreateRegister(RegisterCodes.PulseHistoryDate2);
						}
						break;
					case ValueTypes.HardwareVersionNumber:
						register = InternalGetOrCreateRegister(RegisterCodes.HardwareVersionNumber);
						break;
					case ValueTypes.HardwareMertologyFrimwareVersionNumber:
						register = InternalGetOrCreateRegister(RegisterCodes.SoftwareVersionNumber);
						break;
					case ValueTypes.SecurityKey:
						register = InternalGetOrCreateRegister(RegisterCodes.AesKey);
						break;
					case ValueTypes.PeriodOfNominalDataTransmission:
						register = InternalGetOrCreateRegister(RegisterCodes.TransmissionSettingsSynchronus);
						break;
					case ValueTypes.ParameterSetIdentification:
						register = InternalGetOrCreateRegister(RegisterCodes.SettingsNumber);
						break;
					case ValueTypes.SpecialSuplierInformation:
						register = InternalGetOrCreateRegister(RegisterCodes.ProviderInfo);
						break;
				}
			}
			// Reached only by cases that did not return early.
			if (register != null)
				register.Decode (parameter);
		}
		
		/// <summary>
		/// The checks run in order and the first match returns, so a manufacturer-specific DIF wins
		/// over either VIF code.
		/// </summary>
		void DecodeManufacturerSpecific(Parameter parameter)
		{
			if (parameter.DIB.SpecialFunction == DifSpecialFunctions.ManufactureSpecific) {
				var manufacturerSpecificParameter = new ManufacturerSpecific (parameter);

				// The wrapper receives this collection and decodes itself against it.
				manufacturerSpecificParameter.Decode (this);
				return;
			}
			if (parameter.VIB.VifCode == VIF_CODES.VIF_FD_ERROR_FLAGS_BINARY_DEVICE_SPECIFIC) {
				var deviceEvents = InternalGetOrCreateRegister(RegisterCodes.DeviceEvents);

				deviceEvents.Decode (parameter);
				return;
			}
			if (parameter.VIB.VifCode == VIF_CODES.VIF_MANUFACTURER_SPECIFIC) {
				if (parameter.VIB.ManufacturerSpecificVife != null && parameter.VIB.ManufacturerSpecificVife.Length > 0) {
					// The first manufacturer-specific VIFE byte is used as a register number; for
					// example, byte 0x05 fetches register 5.
					var address = parameter.VIB.ManufacturerSpecificVife[0];

					// Numbers listed as unsupported are skipped silently.
					if (!_unsupportedRegisters.Contains (address)) {
						var unknown = InternalGetOrCreateRegister(address);

						unknown.Decode (parameter);
					}
				}
			}
		}

		#region Overrides

		protected override IList<IRegister> GetRegisters ()
		{
			var clock4B = new Clock4B ();
			var clockMbus2B = new ClockMbus2B ();
			var clockMbus4B = new ClockMbus4B ();
			var clockMbus6B = new ClockMbus6B ();
			// The clock instances given to the provider are the same objects placed in the list
			// below, so the provider and the collection share them.
			var dateTimeProvider = new DateTimeProvider (clock4B, clockMbus2B, clockMbus4B, clockMbus6B);
			// This DeviceEvents instance is shared by the event registers below; the list also
			// holds this same DeviceEvents object.
			var deviceEvents = new DeviceEvents();
			// One instance is shared by the fourteen EnergyConsumptionX registers numbered 113 to
			// 126, and the list also holds this same object.
			var energyConsumption1 = new EnergyConsumption1(dateTimeProvider);
			
			return new List<IRegister> {
				new Clock3B(dateTimeProvider),
				clock4B,
				clockMbus2B,
				clockMbus4B,
				clockMbus6B,
				new HardwareVersionNumber(),
				new SoftwareVersionNumber(),
				new SettingsNumber(),
				new ProviderInfo(),
				new NumberOfPulses1(),
				new NumberOfPulsesForward1(),
				new NumberOfPulsesBackward1(),
				new NumberOfPulses2(),
				new NumberOfPulsesForward2(),
				new NumberOfPulsesBackward2(),
				new PinConfiguration1(),
				new PinConfiguration2(),
				new PinConfiguration3(),
				new PinConfiguration4(),
				new TransmissionSettingsSynchronus(),
				new TransmissionSettingsAsynchronus(),
				new ScheduleAsynchronus(),
				new FrameConfigurationApa(_availableRegisterNumbersInT1Mode),
				new FrameConfigurationDiagnostic(_availableRegisterNumbersInT1Mode),
				new FrameConfigurationEvents(),
				new AesKey (),
				new FrequencyCalibrationApplication(),
				new FrequencyCalibrationProgramator(),
				new TransmissionExtortion(),
				new BatteryLife(),
				new Diagnostic(),
				new Voltage(),
				new Registers.Adjustment(),
				new VoltageAndAdjustment(),
				new Temperature(),
				new VoltageWithoutCorrection(),
				new BatteryWear(),
				new BatteryWearCopy(),
				new EeReset(),
				new Bootloader(),
				new Autotest(),
				new ProfileDay(),
				new PulseHistoryDate1(),
				new PulseHistoryDate2(),
				new PulseHistoryCount1(),
				new PulseHistoryCount2(),
				deviceEvents,
				new BatteryLowVoltageThreshold(),
				new BatteryLifeThreshold(),
				new BatteryWearLevelThreshold(),
				new Autoreset (),
				new Event1(deviceEvents, dateTimeProvider),
				new Event2(deviceEvents, dateTimeProvider),
				new Event3(deviceEvents, dateTimeProvider),
				new Event4(deviceEvents, dateTimeProvider),
				new ProcessorResetEvent(deviceEvents, dateTimeProvider),
				new LowBatteryVoltageEvent(deviceEvents, dateTimeProvider),
				new WorkingTimeExceedBatteryLifeEvent(deviceEvents, dateTimeProvider),
				new BatteryWearLevelTooHighEvent(deviceEvents, dateTimeProvider),
				new IncorrectProcesorRegistryValueEvent(deviceEvents, dateTimeProvider),
				new DeviceConfigurationChangeEvent(deviceEvents, dateTimeProvider),
				energyConsumption1,
				new EnergyConsumptionX(113, energyConsumption1),
				new EnergyConsumptionX(114, energyConsumption1),
				new EnergyConsumptionX(115, energyConsumption1),
				new EnergyConsumptionX(116, energyConsumption1),
				new EnergyConsumptionX(117, energyConsumption1),
				new EnergyConsumptionX(118, energyConsumption1),
				new EnergyConsumptionX(119, energyConsumption1),
				new EnergyConsumptionX(120, energyConsumption1),
				new EnergyConsumptionX(121, energyConsumption1),
				new EnergyConsumptionX(122, energyConsumption1),
				new EnergyConsumptionX(123, energyConsumption1),
				new EnergyConsumptionX(124, energyConsumption1),
				new EnergyConsumptionX(125, energyConsumption1),
				new EnergyConsumptionX(126, energyConsumption1)
			};
		}
		
		/// <summary>
		/// Iterates over a ToList snapshot of the parameters; a null parameter container or list
		/// decodes nothing.
		/// </summary>
		protected virtual void OnDecode (Frame frame)
		{

			if (frame.ApplicationData.Parameters != null && frame.ApplicationData.Parameters.Parameters != null) {
				foreach (var parameter in frame.ApplicationData.Parameters.Parameters.ToList()) {
					// Idle filler parameters carry no data and are skipped.
					if (parameter.DIB.SpecialFunction != DifSpecialFunctions.IdleFiller)
						Decode (parameter);
				}
			}
		}
		
		/// <summary>
		/// The cast throws when the base returns a register that is not an IWmbusRegister; during
		/// frame decoding that exception is recorded in Error.
		/// </summary>
		internal IWmbusRegister InternalGetOrCreateRegister(byte number)
		{
			return (IWmbusRegister) base.GetOrCreateRegister (number);
		}

		#endregion

		#endregion
	}
}
