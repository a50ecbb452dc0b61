/*
 * Decodes wireless M-Bus frames from a heat meter (a heat-and-cooling meter for one model) into a
 * typed register collection, and turns those registers into instant reads, one logged read and
 * status alarms. OnDecode walks the frame's data records, scales each value with GetValue and
 * GetMultiplier, and picks a target register with GetRegisterCode. GetRegisterCode also writes the
 * matching unit register as a side effect, so a unit is known whenever its value register is
 * filled. OnGetInstantRead and OnGetLoggedReads only read the shared Registers collection, so they
 * see data only after a frame has been decoded. GetEventsDetails consumes the last radio status
 * once, when its result is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AT.Communication.Devices.Wmbus.Terminals.APT_ELF2_1.Registers;
using AT.Communication.Devices.Wmbus.Terminals.APT_ELF2_1.Registers.Enums;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Oms;
using AT.Communication.Protocols.Wmbus.Parameters.Data;
using AT.Communication.Reads;
using Apt.Utils.Conversion;
using AT.Events;
using AT.Models.Devices;
using AT.Models.Events;
using AT.Models.Parameters;
using AT.Models.Reads;
using AT.Prototypes;
using Apt.Utils;
using IRegister = AT.Communication.Registers.IRegister;
using Types = AT.Communication.Protocols.Wmbus.Parameters.VIF_CODES;
using DateTime = System.DateTime;
using Units = AT.Communication.Protocols.Wmbus.Data.Units;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_ELF2_1
{
	/// <summary>
	/// Device driver bound to RegistersCollection; the model passed to the constructor selects the
	/// hardware code and device type, and every other identity property is fixed.
	/// </summary>
	public class Device : Device<RegistersCollection>
	{
		/// <summary>
		///  Register usunięty z pamięci - wartość rejestru w razie pytania uznawana jest za niedostępną
		/// </summary>
		private const RegisterCodes UnknownRegister = (RegisterCodes)255;
		/// <summary>
		/// Text compared with the plain-text unit carried in the VIFE bytes; a match maps the
		/// record to the energy registers with a kcal unit.
		/// </summary>
		private const string Kcal = "kcal";

		public override TypeOfConfigurationSecurity ConfigurationSecurity
		{
			get { return TypeOfConfigurationSecurity.Full; }
		}

		public override EncryptionModes EncryptionMode
		{
			get { return EncryptionModes.AesCbcVZmienny; }
		}

		/// <summary>
		/// NornelinElf21x reports hardware code 12; the xv model and any unlisted model fall
		/// through to 4.
		/// </summary>
		public override byte Hw
		{
			get
			{
				switch ((global::AT.Models.Devices.Models.AptElf21)Model)
				{
					case global::AT.Models.Devices.Models.AptElf21.NornelinElf21x:
						return 12;
					case global::AT.Models.Devices.Models.AptElf21.NornelinElf21xv:
					default:
						return 4;
				}
			}
		}

		public override MeterTypes MeterType
		{
			get { return MeterTypes.Heat; }
		}

		public override bool IsRotaryRegister
		{
			get { return false; }
		}

		/// <summary>
		/// Three-letter manufacturer code for the meter's M-field, used together with
		/// MFieldCodingBit.
		/// </summary>
		public override string ManufacturerCode
		{
			get { return "APA"; }
		}

		/// <summary>
		/// Radio numbers are accepted over the full eight-decimal-digit range, 0 to 99999999.
		/// </summary>
		public override uint MaxRadioNumber
		{
			get { return 99999999; }
		}

		public override uint MinRadioNumber
		{
			get { return 00000000; }
		}

		/// <summary>
		/// Only firmware version 66 is listed as supported.
		/// </summary>
		public override IEnumerable<Byte> SupportedSw
		{
			get { return new[] { (byte)66 }; }
		}

		/// <summary>
		/// Only the xv model is a heat-and-cooling meter; the plain model and any unknown model are
		/// treated as residential heat.
		/// </summary>
		public override global::AT.Models.Devices.Types Type
		{
			get
			{
				switch ((global::AT.Models.Devices.Models.AptElf21)Model)
				{
					case global::AT.Models.Devices.Models.AptElf21.NornelinElf21x:
						return global::AT.Models.Devices.Types.ResidentialHeat;
					case global::AT.Models.Devices.Models.AptElf21.NornelinElf21xv:
						return global::AT.Models.Devices.Types.ResidentialHeatCooling;
					default:
						return global::AT.Models.Devices.Types.ResidentialHeat;
				}
			}
		}

		public override bool MFieldCodingBit
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// No time-synchronization threshold is passed to the base; Model is assigned after the
		/// base constructor has run.
		/// </summary>
		public Device(global::AT.Models.Devices.Models.AptElf21 model, CryptoEngineBase cryptoEngine, byte[] cryptographicKey) 
            : base(timeSynchronizationThreshold: null, cryptoEngine: cryptoEngine, cryptographicKey: cryptographicKey)
		{
			Model = model;
		}
        /// <summary>
        /// Iterator method, so nothing here runs until the result is enumerated; the status is read
        /// and cleared at that moment, so a second enumeration finds null and yields only the base
        /// events.
        /// </summary>
        internal override IEnumerable<IEvent> GetEventsDetails(DateTime readDate, ReadData[] loggedReads)
        {
            StatusCodes? status = this.ReadStatusWmbus;
            this.ReadStatusWmbus = null;
            // Base events come from the generic device logic; the alarms below are derived only
            // from the status byte of the last frame.
            var devEventsColl = base.GetEventsDetails(readDate, loggedReads);
            // A new, separate collection, so status alarms are never merged into the base
            // collection and are returned after it.
            var eventColl = new EventsCollection();
            if (eventColl != null && status != null)
            {

                // Generic wM-Bus status bits: low power becomes BatteryLow and a permanent error
                // becomes HardwareFault, each marked as current and occurred.
                if (status.Value.HasFlag(StatusCodes.IsPowerLow))
                {
                    var batteryEvent = eventColl.GetOrCreateAlarm(global::AT.Models.Events.Types.BatteryLow);
                    batteryEvent.IsCurrent = true;
                    batteryEvent.Occurred = true;
                }
                if (status.Value.HasFlag(StatusCodes.IsPermanentError))
                {
                    var hardwareFaultEvent = eventColl.GetOrCreateAlarm(global::AT.Models.Events.Types.HardwareFault);
                    hardwareFaultEvent.IsCurrent = true;
                    hardwareFaultEvent.Occurred = true;
                }
                // The same status value is read again through this meter's own application-header
                // flag enum, so one byte can raise both generic and meter-specific alarms.
                var elfStatus = (ApplicationDataHeaderStatusCodes)status.Value;
                if (elfStatus.HasFlag(ApplicationDataHeaderStatusCodes.MeasurementTrackError))
                {
                    var measurementTrackEvent = eventColl.GetOrCreateAlarm(global::AT.Models.Events.Types.MeasurementTrackError);
                    measurementTrackEvent.IsCurrent = true;
                    measurementTrackEvent.Occurred = true;
                }
                if (elfStatus.HasFlag(ApplicationDataHeaderStatusCodes.CoilsDamaged))
                {
                    var coilDamageEvent = eventColl.GetOrCreateAlarm(global::AT.Models.Events.Types.CoilsDamaged);
                    coilDamageEvent.IsCurrent = true;
                    coilDamageEvent.Occurred = true;
                }
                if (elfStatus.HasFlag(ApplicationDataHeaderStatusCodes.ReverseFlow))
                {
                    // Reverse flow is reported as PipeDisconnected on device path "1", not as the
                    // ReverseFlow event type.
                    var backFlowEvent = eventColl.GetOrCreateAlarm(global::AT.Models.Events.Types.PipeDisconnected, "1");
                    backFlowEvent.IsCurrent = true;
                    backFlowEvent.Occurred = true;
                }
            }
            // Base events are yielded first, then the status alarms.
            foreach (var dev in devEventsColl)
                yield return dev;
            foreach (var evn in eventColl)
                yield return evn;

        }

        /// <inheritdoc />
        /// <returns>True - gdy odebrano początek odczytów zarejestrowanych</returns>
        protected override bool AreLoggedReadsReceived()
		{
            foreach (var register in Registers.GetReadRegisters())
            {
                if (register.Number == (int) RegisterCodes.DateStorage1)
                {
                    return true;
                }
            }
            return false;
		}

		protected override DeviceDateAndTime GetDeviceDateTime()
		{
			// If the date register was never decoded, both the date and the time of day come back
			// null.
			var deviceDateTimeRegister = Registers.GetReadRegister((byte)RegisterCodes.DeviceDate);
			DateTime? deviceDateTime = (DateTime?)deviceDateTimeRegister?.ValueObject;
			return new DeviceDateAndTime(deviceDateTime, deviceDateTime?.TimeOfDay);
		}

		protected override Alphanumeric GetParameterMeterFabricalNumber()
		{
			// The serial number is the decoded A-field of the frame, converted to text.
			return new Alphanumeric(global::AT.Models.Parameters.Types.SerialNumber, DecodeAField(AField).ToString());
		}

		protected override RegistersCollection GetRegisters()
		{
			return new RegistersCollection();
		}

		/// <summary>
		/// Entry point for each received frame; a null frame or a frame with no decodable
		/// parameters leaves the registers unchanged.
		/// </summary>
		protected override void OnDecode(Protocols.Wmbus.Frame frame)
		{
			if (frame == null)
			{
				return;
			}

			if (!(frame is Protocols.Wmbus.Oms.Frame))
			{
				// A generic frame is rebuilt as an OMS frame from its encoded bytes, with the
				// device's crypto engine and key, so its application data can be decoded with this
				// meter's settings.
				frame = new Protocols.Wmbus.Oms.Frame(frame.EncodedData, CryptoEngine, AesKey, frame.HasCrc);
			}

			frame.DecodeApplicationData();
			if (frame.ApplicationData == null || frame.ApplicationData.Parameters == null)
			{
				return;
			}

			foreach (var parameter in frame.ApplicationData.Parameters.Parameters)
			{
				// pomijamy dane z pamięci o numerze większym niż 1:
				if (parameter.VIB == null || parameter.DIB.Storage > 1)
				{
					continue;
				}

				// A decimal when the record carries a decimal value; otherwise the raw data
				// object, for example a TypeF or TypeG date, or an empty decimal type.
				var value = GetValue(parameter);
				var multiplier = GetMultiplier(parameter);

				// ujednolicenie mnożnika dla wszystkich energii:
				switch (parameter.VIB.Unit)
				{
					// Example: a record in MWh with a VIB multiplier of 1 gets multiplier
					// 1,000,000, so the register value times the multiplier is in Wh; GJ records
					// get a factor of 10^9 and kJ, kVAh or kVArh records a factor of 1000.
					case Units.EnergyMWh:
					case Units.EnergykMCal:
					case Units.PowerMw:
						multiplier *= 1000000;
						break;
					case Units.EnergyKj:
					case Units.EnergykVah:
					case Units.EnergykVaRh:
					case Units.PowerKjH:
					case Units.PowerKvaR:
					case Units.PowerKvA:
						multiplier *= 1000;
						break;
					case Units.EnergyGj:
					case Units.PowerGjh:
						multiplier *= 1000000000;
						break;
				}

				// Storage 0 is the current value and storage 1 the logged value; higher storages
				// were already skipped above.
				var registerCode = GetRegisterCode(parameter, parameter.DIB.Tariff, parameter.DIB.Storage == 0);

				if (registerCode != UnknownRegister)
				{
					// UnknownRegister (255) marks records this meter does not keep; they are
					// dropped without creating a register.
					var register = Registers.GetOrCreateRegister(registerCode);

					// Ensures the current pulse-output unit register exists for every mapped
					// record, even when no unit was encoded into it for this frame.
					Registers.GetOrCreateRegister((byte)RegisterCodes.PulseOutputRdgUnit);

					if (register != null)
					{
						// The record's value type must fit the register type; any other pairing is
						// ignored, and dates are written only when the TypeF or TypeG value is
						// present.
						if (register is Register<UInt16> && value is decimal)
						{
							((Register<UInt16>)register).Encode((UInt16)(int)(decimal)value);
							((Register<UInt16>)register).Multiplier = multiplier;
						}
						else if (register is Register<Decimal> && value is decimal)
						{
							((Register<Decimal>)register).Encode((Decimal)value);
							((Register<Decimal>)register).Multiplier = multiplier;
						}
						else if (register is Register<DateTime> && value is TypeG && ((TypeG)value).HasValue)
						{
							((Register<DateTime>)register).Encode(((TypeG)value).Value.Value);
						}
						else if (register is Register<DateTime> && value is TypeF && ((TypeF)value).HasValue)
						{
							((Register<DateTime>)register).Encode(((TypeF)value).Value.Value);
						}
					}
				}
			}
		}

		/// <summary>
		/// Event types this device declares it can report; the status handling above raises only
		/// some of them.
		/// </summary>
		protected override IEnumerable<global::AT.Models.Events.Types> OnGetAvailableEvents()
		{
			yield return global::AT.Models.Events.Types.ReverseFlow;
			yield return global::AT.Models.Events.Types.RadioDisabled;
			yield return global::AT.Models.Events.Types.MagneticFieldOn;
			yield return global::AT.Models.Events.Types.MagneticFieldOff;
			yield return global::AT.Models.Events.Types.EncoderAbsent;
			yield return global::AT.Models.Events.Types.PermanentDataCorrupted;
			yield return global::AT.Models.Events.Types.FlashMemoryDataCorrupted;
			yield return global::AT.Models.Events.Types.BatteryLow;
			yield return global::AT.Models.Events.Types.HighSupplyTemperature;
			yield return global::AT.Models.Events.Types.LowSupplyTemperature;
			yield return global::AT.Models.Events.Types.HighReturnTemperature;
			yield return global::AT.Models.Events.Types.LowReturnTemperature;
			yield return global::AT.Models.Events.Types.MaximumDifferenceTemperature;
			yield return global::AT.Models.Events.Types.MinimumDifferenceTemperature;
			yield return global::AT.Models.Events.Types.MaximalTemperature;
			yield return global::AT.Models.Events.Types.MinimalTemperature;
			yield return global::AT.Models.Events.Types.MeasurementTrackError;
			yield return global::AT.Models.Events.Types.CoilsDamaged;
			yield return global::AT.Models.Events.Types.PipeDisconnected;
			yield return global::AT.Models.Events.Types.HardwareFault;
		}

		/// <summary>
		/// Builds the single logged read from storage-1 registers: the energy, its unit and the
		/// date on which the read is stamped.
		/// </summary>
		protected override ReadData[] OnGetLoggedReads(DateTime readDate, bool isSureReading)
		{
			Register<decimal> megaWhReg = null;
			Register<PulseOutputUnits> pulseOutputRegister = null;
			Register<DateTime> endDateRegister = null;
			// The scan stops as soon as all three registers have been found; registers of an
			// unexpected type end up null here, as if missing.
			foreach (var register in Registers.GetReadRegisters())
			{
				if (register.Number == (int) RegisterCodes.EnergyStorage1)
				{
					megaWhReg = register as Register<Decimal>;
					if (megaWhReg != null && endDateRegister != null && pulseOutputRegister != null)
					{
						break;
					}
				}
				else if (register.Number == (int) RegisterCodes.DateStorage1)
				{
					endDateRegister = register as Register<DateTime>;
					if (megaWhReg != null && endDateRegister != null && pulseOutputRegister != null)
					{
						break;
					}
				}
				else if (register.Number == (int) RegisterCodes.PulseOutputUnitStorage1)
				{
					pulseOutputRegister = register as Register<PulseOutputUnits>;
					if (megaWhReg != null && endDateRegister != null && pulseOutputRegister != null)
					{
						break;
					}
				}
			}
			// Without a valid storage-1 date there is nothing to stamp the read with, so an empty
			// array is returned even when energy is present.
			if (endDateRegister == null || endDateRegister.HasError)
            {
                return new ReadData[0];
            }
			var list = new List<ParameterBase>();
			// With the date but no valid energy, the read is still returned, with an empty
			// parameter list.
			if (megaWhReg != null && !megaWhReg.HasError)
			{
				Numeric numeric;
				// When no unit is known, the raw register value is reported without a unit or
				// prefix.
				if (pulseOutputRegister == null || pulseOutputRegister.HasError)
				{
					numeric = new Numeric(global::AT.Models.Parameters.Types.GeneralCounter, megaWhReg.Value, "1");
					list.Add(numeric);
				}
				else
				{
					// Wh is the default if the stored unit matches none of the cases; the prefix
					// then stays null.
					global::AT.Models.Parameters.Units? energyUnits = global::AT.Models.Parameters.Units.Wh;
					SiPrefixes? multiplier = null;
					switch (pulseOutputRegister.Value)
					{
					case PulseOutputUnits.Gj:
						energyUnits = global::AT.Models.Parameters.Units.EnergyGj;
						// The SI prefix comes from the multiplier that OnDecode normalized, so the
						// reported unit and its scale stay consistent.
						multiplier = megaWhReg.Multiplier.GetPrefix();
						break;
					case PulseOutputUnits.Wh:
						energyUnits = global::AT.Models.Parameters.Units.Wh;
						multiplier = megaWhReg.Multiplier.GetPrefix();
						break;
					case PulseOutputUnits.Kcal:
						energyUnits = global::AT.Models.Parameters.Units.EnergykCal;
						multiplier = megaWhReg.Multiplier.GetPrefix();
						break;
					}
					numeric = (energyUnits != null)
						? new Numeric(global::AT.Models.Parameters.Types.GeneralCounter, megaWhReg.GetValue(), multiplier, energyUnits.Value, "1")
						: new Numeric(global::AT.Models.Parameters.Types.GeneralCounter, megaWhReg.GetValue(), "1");
					list.Add(numeric);
				}
			}
			return new[]
			{
				new ReadData(endDateRegister.Value, ReadTypes.Logged, list, isSureReading)
			};
		}

		/// <summary>
		/// Builds the current read from every error-free register, one parameter per supported
		/// register code; register codes with no case here are left out.
		/// </summary>
		protected override ReadData OnGetInstantRead(DateTime readDate)
		{
			var list = new List<ParameterBase>(9);
			foreach (var register in Registers.GetReadRegisters())
			{
				if (register.HasError)
				{
					continue;
				}
				var registerCode = (RegisterCodes)register.Number;
				switch (registerCode)
				{
					case RegisterCodes.Energy:
					{
						var megaWhReg = register as Register<Decimal>;
						// Unit of the current energy, written by GetRegisterCode when it mapped a
						// storage-0 energy record.
						var compoundUnit = Registers.GetReadRegister((byte)RegisterCodes.PulseOutputRdgUnit) as Register<PulseOutputUnits>;
						if (compoundUnit == null)
						{
							// Without a unit register, the energy is reported as a bare value with
							// no unit or prefix, as in the logged read.
							list.Add(new Numeric(global::AT.Models.Parameters.Types.GeneralCounter, megaWhReg.Value, "1"));
							break;
						}
						// Same unit and prefix selection as in OnGetLoggedReads, applied to the
						// storage-0 registers.
						global::AT.Models.Parameters.Units? energyUnit = global::AT.Models.Parameters.Units.Wh;
						SiPrefixes? multiplier1 = null;
						switch (compoundUnit.Value)
						{
						case PulseOutputUnits.Gj:
							energyUnit = global::AT.Models.Parameters.Units.EnergyGj;
							multiplier1 = megaWhReg.Multiplier.GetPrefix();
							break;
						case PulseOutputUnits.Wh:
							energyUnit = global::AT.Models.Parameters.Units.Wh;
							multiplier1 = megaWhReg.Multiplier.GetPrefix();
							break;
						case PulseOutputUnits.Kcal:
							energyUnit = global::AT.Models.Parameters.Units.EnergykCal;
							multiplier1 = megaWhReg.Multiplier.GetPrefix();
							break;
						}
						ParameterBase parameterBase = (energyUnit != null)
							? new Numeric(global::AT.Models.Parameters.Types.GeneralCounter, megaWhReg.GetValue(), multiplier1, energyUnit.Value, "1")
							: new Numeric(global::AT.Models.Parameters.Types.GeneralCounter, megaWhReg.GetValue(), "1");
						list.Add(parameterBase);
						break;
						}
					case RegisterCodes.Volume:
						{
							var volumeRegister = register as Register<decimal>;
							// Volume in litres is reported as IndexValueM3 in m3, with the scale
							// given by the prefix taken from the register multiplier.
							list.Add(new Numeric(global::AT.Models.Parameters.Types.IndexValueM3, volumeRegister.GetValue(), volumeRegister.Multiplier.GetPrefix(), global::AT.Models.Parameters.Units.M3, "1"));
							break;
						}
					case RegisterCodes.Flow:
						{
							var flowRegister = register as Register<decimal>;
							list.Add(new Numeric(global::AT.Models.Parameters.Types.CurrentFlowM3H, flowRegister.GetValue(), flowRegister.Multiplier.GetPrefix(), global::AT.Models.Parameters.Units.M3perH, "1"));
							break;
						}
					case RegisterCodes.Power:
						{
							var powerRegister = register as Register<decimal>;
							list.Add(new Numeric(global::AT.Models.Parameters.Types.CurrentValue, powerRegister.GetValue(), powerRegister.Multiplier.GetPrefix(), global::AT.Models.Parameters.Units.EnergykW, "1"));
							break;
						}
					case RegisterCodes.SupplyTemperature:
						{
							var pulseSettings = register as Register<decimal>;
							list.Add(new Numeric(global::AT.Models.Parameters.Types.FlowTemperature, pulseSettings.GetValue() * pulseSettings.Multiplier, pulseSettings.Multiplier.GetPrefix(), global::AT.Models.Parameters.Units.TempC, "1"));
							break;
						}
					case RegisterCodes.ReturnTemperature:
						{
							var energyCounterSettings = register as Register<decimal>;
							list.Add(new Numeric(global::AT.Models.Parameters.Types.ReturnTemperature, energyCounterSettings.GetValue() * energyCounterSettings.Multiplier, energyCounterSettings.Multiplier.GetPrefix(), global::AT.Models.Parameters.Units.TempC, "1"));
							break;
						}
					case RegisterCodes.DeviceErrorFlags:
						{
							var deviceErrorField = register as Register<UInt16>;
							// The raw 16-bit error flag word is reported as a number, without unit
							// or prefix.
							list.Add(new Numeric(global::AT.Models.Parameters.Types.ErrorFlags, deviceErrorField.GetValue()));
							break;
						}
					case RegisterCodes.PulseInput1Value:
                        {
                            // Tariff 1 and tariff 2 records are the two pulse inputs, reported on
                            // device paths "2.1" and "3.1"; continue and break both move on to the
                            // next register here.
                            AddPulseInputParameter(list, register, "2.1", Registers.GetReadRegister((byte)RegisterCodes.PulseInput1Unit) as Register<PulseInputUnits>);
						continue;
						}
					case RegisterCodes.PulseInput2Value:
						{
							AddPulseInputParameter(list, register, "3.1", Registers.GetReadRegister((byte)RegisterCodes.PulseInput2Unit) as Register<PulseInputUnits>);
							continue;
						}
				}
			}
			return new ReadData(readDate, ReadTypes.Instant, list);
		}

		/// <summary>
		/// Adds nothing when the input's unit register is missing or holds a unit other than litres
		/// or Wh.
		/// </summary>
		private static void AddPulseInputParameter(List<ParameterBase> parameterList, IRegister register, string devicePath, Register<PulseInputUnits> pulseInputUnit)
		{
			var pulseInput = register as Register<Decimal>;
			if (pulseInputUnit == null)
			{
				return;
			}
			switch (pulseInputUnit.Value)
			{
				case PulseInputUnits.L:
					// Litres are reported in m3 as IndexValueM3, with the prefix taken from the
					// register multiplier; Wh inputs become a GeneralCounter.
					parameterList.Add(new Numeric(global::AT.Models.Parameters.Types.IndexValueM3, pulseInput.Value, pulseInput.Multiplier.GetPrefix(), global::AT.Models.Parameters.Units.M3, devicePath));
					break;
				case PulseInputUnits.Wh:
					parameterList.Add(new Numeric(global::AT.Models.Parameters.Types.GeneralCounter, pulseInput.Value, pulseInput.Multiplier.GetPrefix(), global::AT.Models.Parameters.Units.Wh, devicePath));
					break;
			}
		}

		/// <summary>
		/// Unwraps the decimal from a decimal data type; empty decimals and non-decimal types come
		/// back as the original data object, and OnDecode's type checks then decide what to do with
		/// them.
		/// </summary>
		private static Object GetValue(Protocols.Wmbus.Parameters.Parameter parameter)
		{
			var decimalTypeBase = parameter.DataValue as DecimalTypeBase;

			if (decimalTypeBase == null || !decimalTypeBase.HasValue)
			{
				return parameter.DataValue;
			}
			return decimalTypeBase.Value.Value;
		}

		/// <summary>
		/// Starts from the VIF multiplier and, only for the multiplicative correction-factor VIFE
		/// codes (the listed range plus the 100 code), multiplies it by ten raised to the code's
		/// enum value minus 118.
		/// </summary>
		private static decimal GetMultiplier(Protocols.Wmbus.Parameters.Parameter parameter)
		{
			var multiplier = parameter.VIB.Multiplier;

			if (parameter.VIB.VifeCombinableType >= Protocols.Wmbus.Parameters.VifeCombinableTypes.VIFE_MULTIPLICATIVE_CORRECTION_FACTOR_FOR_VALUE_0_000001 &&
				parameter.VIB.VifeCombinableType <= Protocols.Wmbus.Parameters.VifeCombinableTypes.VIFE_MULTIPLICATIVE_CORRECTION_FACTOR_FOR_VALUE_10 ||
				parameter.VIB.VifeCombinableType == Protocols.Wmbus.Parameters.VifeCombinableTypes.VIFE_MULTIPLICATIVE_CORRECTION_FACTOR_FOR_VALUE_100)
			{
				multiplier *= (decimal)Math.Pow(10, (int?)parameter.VIB.VifeCombinableType - 118 ?? 0);
			}

			return multiplier;
		}

		/// <summary>
		/// Maps a record to a register code from its unit, tariff and storage, and returns
		/// UnknownRegister for every combination not listed.
		/// </summary>
		private RegisterCodes GetRegisterCode(Protocols.Wmbus.Parameters.Parameter parameter, uint tariff, bool storageZero)
		{
			var unit = parameter.VIB.Unit;
			switch (unit)
			{
				case Units.EnergyWh:
				case Units.EnergyMWh:
					switch (tariff)
					{
						// Example: an energy record in Wh with tariff 0 and storage 0 returns
						// Energy and sets PulseOutputRdgUnit to Wh; with storage 1 it returns
						// EnergyStorage1 and sets PulseOutputUnitStorage1.
						case 0:
							(Registers.GetOrCreateRegister(storageZero ? (byte)RegisterCodes.PulseOutputRdgUnit : (byte)RegisterCodes.PulseOutputUnitStorage1) as Register<PulseOutputUnits>)?.Encode(PulseOutputUnits.Wh);
							return storageZero ? RegisterCodes.Energy : RegisterCodes.EnergyStorage1;
						case 1:
							// Tariff 1 and 2 energy is kept only as a current value; logged
							// pulse-input energy falls through to UnknownRegister.
							if (storageZero)
							{
								(Registers.GetOrCreateRegister((byte)RegisterCodes.PulseInput1Unit) as Register<PulseInputUnits>)?.Encode(PulseInputUnits.Wh);
								return RegisterCodes.PulseInput1Value;
							}
							break;
						case 2:
							if (storageZero)
							{
								(Registers.GetOrCreateRegister((byte)RegisterCodes.PulseInput2Unit) as Register<PulseInputUnits>)?.Encode(PulseInputUnits.Wh);
								return RegisterCodes.PulseInput2Value;
							}
							break;
					}
					break;
				case Units.EnergyKj:
				// kJ and GJ records are both labelled Gj; the two scales differ only in the
				// multiplier OnDecode applied.
				case Units.EnergyGj:
					if (tariff == 0)
					{
						(Registers.GetOrCreateRegister(parameter.DIB.Storage == 0 ? (byte)RegisterCodes.PulseOutputRdgUnit : (byte)RegisterCodes.PulseOutputUnitStorage1) as Register<PulseOutputUnits>)?.Encode(PulseOutputUnits.Gj);
						return storageZero ? RegisterCodes.Energy : RegisterCodes.EnergyStorage1;

					}
					break;
				// Volume is mapped only for current values: tariff 0 is the meter's own volume,
				// and tariffs 1 and 2 are the pulse inputs in litres.
				case Units.VolumeL:
					if (storageZero)
					{
						switch (tariff)
						{
							case 0:
								return RegisterCodes.Volume;
							case 1:
								(Registers.GetOrCreateRegister((byte)RegisterCodes.PulseInput1Unit) as Register<PulseInputUnits>)?.Encode(PulseInputUnits.L);
								return RegisterCodes.PulseInput1Value;
							case 2:
								(Registers.GetOrCreateRegister((byte)RegisterCodes.PulseInput2Unit) as Register<PulseInputUnits>)?.Encode(PulseInputUnits.L);
								return RegisterCodes.PulseInput2Value;
						}
					}
					break;
				case Units.VolumeFlowLh:
					// Flow and power are kept only as current values with tariff 0.
					if (storageZero && tariff == 0)
					{
						return RegisterCodes.Flow;
					}
					break;
				case Units.PowerW:
					if (storageZero && tariff == 0)
					{
						return RegisterCodes.Power;
					}
					break;
				case Units.TempC:
					if (storageZero && tariff == 0)
					{
						// Temperatures are told apart by the VIB value type; a Celsius record that
						// is neither flow nor return temperature is dropped.
						switch (parameter.VIB.ValueType)
						{
							case Protocols.Wmbus.Data.ValueTypes.FlowTemp:
								return RegisterCodes.SupplyTemperature;
							case Protocols.Wmbus.Data.ValueTypes.ReturnTemp:
								return RegisterCodes.ReturnTemperature;
						}
					}
					break;
				default:
					switch (parameter.VIB.ValueType)
					{
						// A storage-1 date is the logged read date and a storage-0 date is the
						// device clock; other tariffs are dropped.
						case Protocols.Wmbus.Data.ValueTypes.Datetime:
							if (!storageZero && tariff == 0)
							{
								return RegisterCodes.DateStorage1;
							}
							if (storageZero && tariff == 0)
							{
								return RegisterCodes.DeviceDate;
							}
							break;
						case Protocols.Wmbus.Data.ValueTypes.ErrorFlagsBinary:
							if (storageZero && tariff == 0)
							{
								return RegisterCodes.DeviceErrorFlags;
							}
							break;
						default:
							var vif = parameter.VIB.VifCode;
							// Plain-text unit: the first VIFE byte is the text length, and the
							// check requires at least that many bytes after it; for example, a
							// length byte of 4 needs 5 VIFE bytes in total.
							if (vif == Types.VIF_IN_FOLLOWING_STRING)
							{
								if (tariff == 0 && parameter.VIB.Vife.Length != 0 && parameter.VIB.Vife.Length > parameter.VIB.Vife[0])
								{
									var unitString = parameter.VIB.Vife.GetSubArray(1, parameter.VIB.Vife[0]);
									// The text bytes are reversed before UTF-8 decoding, then
									// compared with "kcal" using an exact, case-sensitive match.
									Array.Reverse(unitString);
									if (string.Equals(Encoding.UTF8.GetString(unitString, 0, unitString.Length), Kcal))
									{
										(Registers.GetOrCreateRegister(storageZero ? (byte)RegisterCodes.PulseOutputRdgUnit : (byte)RegisterCodes.PulseOutputUnitStorage1) as Register<PulseOutputUnits>)?.Encode(PulseOutputUnits.Kcal);
										return storageZero ? RegisterCodes.Energy : RegisterCodes.EnergyStorage1;
									}
								}
							}
							break;
					}
					break;
			}
			// Reached by every combination not matched above; OnDecode skips records that get this
			// code.
			return UnknownRegister;
		}
		
	}
}
