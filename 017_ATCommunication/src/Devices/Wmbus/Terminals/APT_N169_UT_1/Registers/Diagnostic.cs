/*
 * Read-only register 0x32 whose variable-length binary field carries eight bytes of radio and
 * battery diagnostics, which OnDecode turns into a Data.Diagnostic. Bytes 0 and 1 are copied as
 * power levels, and byte 2 gives a voltage correction factor. Bytes 3 and 4 are divisors for the
 * voltages before and after transmission. Bytes 5 and 6 feed the temperature through the two
 * static helpers. GetParameters reports a subset of the results, and encoding is not supported.
 */
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
	public class Diagnostic : WmbusRegister<Data.Diagnostic>
	{
		internal Diagnostic() { }

		internal override VIF_CODES VifCode
		{
			get
			{
				return VIF_CODES.VIF_MANUFACTURER_SPECIFIC;
			}
		}

		internal override DataFieldTypes Type
		{
			get { return DataFieldTypes.DIF_VARIABLE_LENGTH; }
		}

		public override byte Length { get { return 8; } }

		internal override VariableLengthTypes? VariableLengthType
		{
			get { return VariableLengthTypes.LVAR_BINARY_NUMBER_0_15; }
		}
		public override byte Number
		{
			get { return 0x32; }
		}

		public override bool IsReadOnly
		{
			get { return true; }
		}

		public override bool CanBeSaved
		{
			get { return false; }
		}

		public override bool CanBeRead
		{
			get { return true; }
		}

		public override bool CanBeReset
		{
			get { return false; }
		}

		public override AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data.Diagnostic OnDecode(Parameter parameter)
		{
			byte[] buffer = (byte[])parameter.DataValue;
			// With byte 2 equal to 0 the correction is 3 × 1536 / 4096 = 1.125, and each step of
			// byte 2 adds 3/4096.
			decimal basicCorrection = 3.0M * ((decimal)buffer[2] + 1536.0M) / 4096.0M;
			// Integer division truncates: byte 3 equal to 100 gives 256 / 100 = 2, while the
			// decimal values beside it keep fractions, such as 1.125 × 256 / 100 = 2.88 and
			// 313.344 / 100 = 3.13344. A zero in byte 3 or 4 makes these divisions throw
			// DivideByZeroException.
			int voltageBeforeTransmissionLevel = 0x100 / buffer[3];
			decimal voltageBeforeTransmissionCorrection = basicCorrection * 0x100 / buffer[3];
			decimal voltageBeforeTransmission = 313.344M / buffer[3];
			int voltageAfterTransmissionLevel = 0x100 / buffer[4];
			decimal voltageAfterTransmissionCorrection = basicCorrection * 0x100 / buffer[4];
			decimal voltageAfterTransmission = 313.344M / buffer[4];
			// The correction is computed first because GetTemperature divides by it, together with
			// the voltage after transmission.
			decimal temperatureCorrection = GetTemperatureCorrection(buffer[6]);
			decimal temperature = GetTemperature(buffer[5], voltageAfterTransmission, temperatureCorrection);
			return new Data.Diagnostic
			{
				PowerLevelOfRadiation = buffer[0],
				LevelOfReflectedPower = buffer[1],
				VoltageCorrection = basicCorrection,
				LevelOfVoltageBeforeTransmission = voltageBeforeTransmissionLevel,
				CorrectedVoltageBeforeTransmission = voltageBeforeTransmissionCorrection,
				VoltageBeforeTransmission = voltageBeforeTransmission,
				LevelOfVoltageAfterTransmission = voltageAfterTransmissionLevel,
				CorrectedVoltageAfterTransmission = voltageAfterTransmissionCorrection,
				VoltageAfterTransmission = voltageAfterTransmission,
				Temperature = temperature,
				TemperatureCorrection = temperatureCorrection
			};
		}

		protected override byte[] OnEncode(AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data.Diagnostic value)
		{
			// Fits IsReadOnly and CanBeSaved: this register is only ever decoded.
			throw new System.NotSupportedException();
		}

		internal override bool HasInstantReadParameters
		{
			get { return true; }
		}

		public override AT.Models.Parameters.ParameterBase[] GetParameters()
		{
			
			// Temperature is held in degrees Celsius and turned into kelvin for its parameter by
			// adding 273.15.
			return new AT.Models.Parameters.ParameterBase[]{
				new AT.Models.Parameters.Numeric(AT.Models.Parameters.Types.BatteryVoltagePrefixed, Value.LevelOfVoltageBeforeTransmission, null, AT.Models.Parameters.Units.A),
				new AT.Models.Parameters.Numeric(AT.Models.Parameters.Types.TransmittingCurrentPrefixed, Value.LevelOfVoltageAfterTransmission, null, AT.Models.Parameters.Units.A),
				new AT.Models.Parameters.Numeric(AT.Models.Parameters.Types.TransmittingVoltagePrefixed, Value.VoltageAfterTransmission, null, AT.Models.Parameters.Units.A),
				new AT.Models.Parameters.Numeric(AT.Models.Parameters.Types.TransmittingPower, Value.PowerLevelOfRadiation),
				new AT.Models.Parameters.Numeric(AT.Models.Parameters.Types.Temperature, Value.Temperature + 273.15M, null, AT.Models.Parameters.Units.Kelvin)
			};
		}


		internal static decimal GetTemperature(byte registerValue, decimal voltageAfterTransmission, decimal temperatureCorrection)
		{
			// Scales byte 5 by the after-transmission voltage over 256 times the correction, then
			// subtracts 273.15 to give degrees Celsius.
			return voltageAfterTransmission * registerValue / (256.0M * temperatureCorrection) - 273.15M;
		}

		internal static decimal GetTemperatureCorrection(byte registerData)
		{
			// Byte 6 is offset by 768 before scaling; with byte 6 equal to 0 the factor is 3000 ×
			// 768 / 1487462400 = 1 / 645.6, about 0.0015489.
			return 3000.0M * (registerData + 768.0M) / 1487462400.00M;
		}
	}
}
