/*
 * Decodes a read-only three-byte manufacturer-specific register into a Data.Adjustment. The first
 * two bytes are taken as they are, and the third is scaled into a decimal voltage correction.
 * Writing is refused, and only the radiation power level is exposed as an instant-read parameter.
 */
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Models.Parameters;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
	public class Adjustment : WmbusRegister<Data.Adjustment>
	{
		internal Adjustment()
		{
		}

		public override bool IsReadOnly { get { return true; } }

		public override bool CanBeSaved { get { return false; } }

		public override bool CanBeRead { get { return true; } }

		public override bool CanBeReset { get { return false; } }

		public override byte Number { get { return 52; } }

		internal override VIF_CODES VifCode
		{
			get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
		}

		internal override DataFieldTypes Type
		{
			get { return DataFieldTypes.DIF_24_BIT_INTEGER; }
		}

		public override Data.Adjustment OnDecode(Parameter parameter)
		{
			var data = parameter.Data;
			// For data[2] = 0 this gives 3 × 1.5 / 4.096 ≈ 1.0986, and each step of the byte adds
			// 3 / 4.096 ≈ 0.7324 to the correction.
			var voltageCorrection = 3m * ((decimal)data[2] + 1.5m) / 4.096m;
			return new Data.Adjustment
				{
					PowerLevelOfRadiation = data[0],
					LevelOfReflectedPower = data[1],
					VoltageCorrection = voltageCorrection
				};
		}

		protected override byte[] OnEncode(Data.Adjustment value)
		{
			throw new NotSupportedException();
		}

		internal override bool HasInstantReadParameters { get { return true; } }

		public override ParameterBase[] GetParameters()
		{
			return new ParameterBase[]
				{
					new Numeric(Types.PowerLevelOfRadiation, Value.PowerLevelOfRadiation),
				};
		}
	}
}
