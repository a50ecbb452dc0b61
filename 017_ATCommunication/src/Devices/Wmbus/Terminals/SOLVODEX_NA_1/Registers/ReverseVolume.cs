/*
 * Reads the volume accumulated as a negative contribution, register 0x11, as a 32-bit value tagged
 * with the matching VIFE. Both the read key and the dependencies are tied to the watermeter
 * register. OnDecode scales the raw count by a pulse weight equal to the VIB multiplier divided by
 * 1000, then rounds it with the same decimal-place rule as MemoryVolume. Writing, and resetting
 * through Encode(), always sets the value to zero. GetParameters wraps the decoded Value as a
 * single numeric parameter in litres.
 */
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using Apt.Utils;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
	public class ReverseVolume:WmbusRegisterWatermeterDependent<decimal>, IResetableRegister
	{
		#region ** construction

		internal ReverseVolume(Watermeter watermeter)
			: base(watermeter)
		{
		}

		#endregion

		#region ** inherited properties

		internal override Units Unit
		{
			get
			{
				return Units.VolumeL;
			}
		}

		internal override ValueTypes ValueType
		{
			get
			{
				return ValueTypes.Volume;
			}
		}

		internal override DataFieldTypes Type
		{
			get
			{
				return DataFieldTypes.DIF_32_BIT_INTEGER;
			}
		}

		internal override VIF_CODES VifCode
		{
			get
			{
				return WatermeterValue.GetVolumeVifCode();
			}
		}

		public override IRegister[] ReadKeyIsDependentOn
		{
			get
			{
				return new IRegister[] {WatermeterRegister};
			}
		}

		public override IRegister[] IsDependentOn
		{
			get
			{
				return new IRegister[] {WatermeterRegister};
			}
		}

		internal override bool AlwaysCreateNewParameter
		{
			get
			{
				return true;
			}
		}

		public override byte Number
		{
			get
			{
				return 0x11;
			}
		}

		public override bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		internal override VifeCombinableTypes? VifeCombinableType
		{
			get
			{
				return VifeCombinableTypes.VIFE_ACCUMULATION_NEGATIVE_CONTRIBUTION;
			}
		}

		internal override bool HasInstantReadParameters
		{
			get
			{
				return true;
			}
		}

		public override bool CanBeSaved
		{
			get
			{
				return false;
			}
		}

		public override bool CanBeRead
		{
			get
			{
				return true;
			}
		}

		public override bool CanBeReset
		{
			get
			{
				return true;
			}
		}

		#endregion

		#region ** inherited methods

		public override AT.Models.Parameters.ParameterBase[] GetParameters()
		{
			// The parameter carries the current Value, the unit litres and the fixed string "1.1".
			// The null argument is passed through as given.
			var valuePar=new AT.Models.Parameters.Numeric(AT.Models.Parameters.Types.Value,Value,null,AT.Models.Parameters.Units.L,"1.1");
			return new AT.Models.Parameters.ParameterBase[] {valuePar};
		}


		public override decimal OnDecode(Parameter parameter)
		{
			decimal retValue;
			retValue=(decimal)parameter.DataValue;
			// Unlike MemoryVolume, which asks WmbusWaterMeterPulse for the weight, this register
			// derives the weight from the VIB multiplier.
			decimal pulseValueAsM3=parameter.VIB.Multiplier/1000;
			// Example: a raw count of 2500 with a weight of 0.001 gives 2.5 before rounding.
			retValue*=pulseValueAsM3;
			retValue=RoundVolume(retValue,pulseValueAsM3);
			return retValue;
		}

		private decimal RoundVolume(decimal value,decimal pulseWeightM3)
		{
			// Multiplying by 1000 brings the weight back to the multiplier's scale. The int cast
			// drops any fraction before the decimal places are chosen.
			sbyte decimalPlaces=WmbusWaterMeterPulse.GetDecimalPlacesM3((int)(pulseWeightM3*1000));
			value=value.Round(decimalPlaces);
			return value;
		}

		protected override byte[] OnEncode(decimal value)
		{
			// The value argument is ignored, so writing this register always clears it to zero.
			Parameter.Encode(0);
			return Parameter.Data;
		}

		#region IResetableRegister Members

		/// <summary>
		/// The public IResetableRegister member: a reset passes zero through the normal Encode
		/// path.
		/// </summary>
		public void Encode()
		{
			Encode(decimal.Zero);
		}
		#endregion
		#endregion
	}

}
