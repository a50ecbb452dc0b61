/*
 * Maps one logged water-meter volume onto a wireless M-Bus register whose number comes from the
 * constructor and whose storage number is derived from it. On read, OnDecode multiplies the raw
 * 32-bit count by a pulse weight from WmbusWaterMeterPulse, then rounds to a number of decimal
 * places chosen from that weight. On write, and on reset through IResetableRegister, the parameter
 * is always set to zero. The VIF code and the read key both depend on the watermeter register
 * given to the base class.
 */
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using Apt.Utils;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
	public class MemoryVolume: WmbusRegisterWatermeterDependent<decimal>, IResetableRegister
	{
		/// <summary>
		/// The register code given at construction, returned as Number and used to derive _storage.
		/// </summary>
		private readonly byte _registerCode;
		private readonly ulong _storage;
		public override int GetMbusParameterLength()
		{
			return 3 + Length;
		}



		internal MemoryDate MemoryDateRegister
		{
			get;
			set;
		}

		#region ** construction

		internal MemoryVolume(byte registerCode, Watermeter watermeter) : base(watermeter)
		{
			_registerCode=registerCode;
			// The storage number rises from 8 by the code's offset above 0x90: code 0x90 gives 8,
			// and 0x93 gives 8+3 = 11.
			_storage=(ulong)(8+(_registerCode-0x90));
		}

		public override bool IsLoggedReadRegister
		{
			get
			{
				return true;
			}
		}

		#endregion

		#region ** inherited properties

		public override byte Number
		{
			get
			{
				return _registerCode;
			}
		}

		public override bool IsReadOnly
		{
			get
			{
				return false;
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

		internal override ulong Storage
		{
			get
			{
				return _storage;
			}
		}

		public override AT.Communication.Registers.IRegister[] ReadKeyIsDependentOn
		{
			get
			{
				return new AT.Communication.Registers.IRegister[]
				{
					WatermeterRegister
				};
			}
		}

		internal override VIF_CODES VifCode
		{
			get
			{
				return WatermeterValue.GetVolumeVifCode();
			}
		}

		internal override bool AlwaysCreateNewParameter
		{
			get
			{
				return true;
			}
		}

		internal override Units Unit
		{
			get
			{
				return Units.VolumeL;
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

		/// <summary>
		/// The value argument is ignored and zero is always encoded, so writing this register can
		/// only clear it.
		/// </summary>
		protected override byte[] OnEncode(decimal value)
		{
			Parameter.Encode(0);
			return Parameter.Data;
		}

		public override decimal OnDecode(Parameter parameter)
		{
			// Example: a pulse weight of 0.001 and a raw count of 12345 give 12.345 before
			// rounding.
			decimal pulseValueAsM3=WmbusWaterMeterPulse.GetPulseWeight(parameter);
			decimal retValue;
			retValue=(decimal)parameter.DataValue;
			retValue*=pulseValueAsM3;
			retValue=RoundVolume(retValue,pulseValueAsM3);
			return retValue;
		}

		private decimal RoundVolume(decimal value,decimal pulseWeightM3)
		{
			// The weight is scaled by 1000 and truncated to int before the decimal places are
			// chosen, so a weight of 0.0005 becomes 0.
			sbyte decimalPlaces=WmbusWaterMeterPulse.GetDecimalPlacesM3((int)(pulseWeightM3*1000));
			value=value.Round(decimalPlaces);
			return value;
		}
		/// <summary>
		/// A reset goes through the normal Encode path with zero, and OnEncode turns that into a
		/// zero parameter.
		/// </summary>
		void IResetableRegister.Encode()
		{
			Encode(decimal.Zero);
		}
	}

}
