/*
 * Exposes the period of nominal data transmission, in seconds, as a read-only 16-bit register
 * numbered 0x20. OnDecode reads a ushort from the parameter bytes and multiplies it by the VIB
 * multiplier. OnEncode divides by the multiplier and loads the resulting bytes back into the
 * parameter before returning them.
 */
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils.Conversion;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
	public class PeriodSynchronus:WmbusRegisterUInt16
	{
		#region ** construction

		internal PeriodSynchronus()
		{
		}
		
		#endregion

		#region ** inherited properties

		internal override Units Unit
		{
			get
			{
				return Units.TimeSeconds;
			}
		}

		internal override ValueTypes ValueType
		{
			get
			{
				return ValueTypes.PeriodOfNominalDataTransmission;
			}
		}

		internal override DataFieldTypes Type
		{
			get
			{
				return DataFieldTypes.DIF_16_BIT_INTEGER;
			}
		}

		internal override VIF_CODES VifCode
		{
			get
			{
				return VIF_CODES.VIF_FD_PERIOD_OF_NOMINAL_DATA_TRANSMISSIONS_SEC;
			}
		}

		public override byte Number
		{
			get
			{
				return 0x20;
			}
		}

		public override bool IsReadOnly
		{
			get
			{
				return true;
			}
		}

		public override ushort MinValue
		{
			get
			{
				return 0x0;
			}
		}

		/// <summary>
		/// With MinValue 0 and MaxValue 0xFFFF, the allowed range is the whole ushort range.
		/// </summary>
		public override ushort MaxValue
		{
			get
			{
				return 0xFFFF;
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
				return false;
			}
		}

		#endregion

		#region ** inherited methods

		public override ushort OnDecode(Parameter parameter)
		{
			ushort valueInSeconds=(BitConverterExtension.ToUInt16(parameter.Data,0,true));
			// Example: a raw 30 with a multiplier of 2 gives 60 seconds. The product is cast back
			// to ushort, so it has to stay within 0..65535.
			return (ushort)(valueInSeconds*parameter.VIB.Multiplier);
		}

		protected override byte[] OnEncode(ushort value)
		{
			// The reverse of decoding: 60 seconds with a multiplier of 2 gives a raw 30, and the
			// cast truncates any fractional quotient.
			var parameterValue=(ushort)(value/Parameter.VIB.Multiplier);
			byte[] data=BitConverterExtension.GetBytes(parameterValue,true);
			// Parameter.Decode stores the newly built bytes in the parameter, so the
			// Parameter.Data returned next holds the new value.
			Parameter.Decode(data);
			return Parameter.Data;
		}
		#endregion
	}

}
