/*
 * Presents the power supply setting as a writable 16-bit special supplier information register
 * numbered 0x0F, typed by the Data.PowerSupply enum. ValidateOnEncode checks each written value
 * against AvailableValues. For encoding, the enum's numeric value is divided by the VIB
 * multiplier. For decoding, the raw short is multiplied by the multiplier and cast back to the
 * enum.
 */
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils.Conversion;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using Apt.Utils;
using System.Collections.Generic;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
	public class PowerSupply: WmbusRegister<Data.PowerSupply>
	{
		public override bool IsEnergyProfile
		{
			get
			{
				return true;
			}
		}

		#region ** construction

		internal PowerSupply()
		{
		}

		#endregion

		#region ** inherited properties

		internal override DataFieldTypes Type
		{
			get
			{
				return DataFieldTypes.DIF_16_BIT_INTEGER;
			}
		}

		internal override ValueTypes ValueType
		{
			get
			{
				return ValueTypes.SpecialSuplierInformation;
			}
		}

		internal override VIF_CODES VifCode
		{
			get
			{
				return VIF_CODES.VIF_FD_SPECIAL_SUPLIER_INFORMATION;
			}
		}

		public override byte Number
		{
			get
			{
				return 0x0F;
			}
		}

		public override bool IsReadOnly
		{
			get
			{
				// Read-only only when the register can be neither saved nor reset. Because
				// CanBeSaved returns true, this yields false.
				if (CanBeSaved==false&&CanBeReset==false)
					return true;
				return false;
			}
		}

		public IEnumerable<Data.PowerSupply> AvailableValues
		{
			get
			{
				// A new array is built on each call, and these two members are the only values
				// ValidateOnEncode accepts.
				return new[]
				{
					Registers.Data.PowerSupply._2400mAh,
					Registers.Data.PowerSupply._1200mAh
				};
			}
		}

		public override bool CanBeSaved
		{
			get
			{
				return true;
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
				return false;
			}
		}

		#endregion

		protected override void ValidateOnEncode(Data.PowerSupply value)
		{
			// Throws for any value that is not one of the AvailableValues members.
			ValidationUtils.ThrowIfIsOutOfRange(AvailableValues,value);
		}

		public override Data.PowerSupply OnDecode(Parameter parameter)
		{
			var val=(short)parameter.DataValue;
			// Example: a raw 12 with a multiplier of 100 yields the enum member whose numeric
			// value is 1200. A product outside the short range does not fit the cast.
			return (Data.PowerSupply)(short)(val*parameter.VIB.Multiplier);
		}

		protected override byte[] OnEncode(Data.PowerSupply value)
		{
			// The inverse of OnDecode: the enum's numeric value is divided by the multiplier and
			// truncated to a short before encoding.
			short realValue=(short)((short)value/Parameter.VIB.Multiplier);
			Parameter.Encode(realValue);
			return Parameter.Data;
		}
	}

}
