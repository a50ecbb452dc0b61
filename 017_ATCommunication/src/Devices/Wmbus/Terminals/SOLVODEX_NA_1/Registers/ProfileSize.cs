/*
 * Packs a profile type and a block size into one byte of register 0x39 at storage 8: bit 7 holds
 * the type and bits 0..6 hold the size. ValidateOnEncode checks the type range, and checks that
 * the size lies between a type-dependent minimum and MaxSize. OnEncode shifts and combines the two
 * fields and loads the byte into the parameter. OnDecode splits the byte back into its two fields.
 */
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using Apt.Utils;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
	public class ProfileSize:WmbusRegister<Data.ProfileSize>
	{
		public override bool IsEnergyProfile
		{
			get
			{
				return true;
			}
		}

		#region ** construction

		internal ProfileSize()
		{
		}

		#endregion

		#region ** overridden

		internal override ulong Storage
		{
			get
			{
				return 0x08;
			}
		}

		#endregion

		#region ** inherited properties

		internal override ValueTypes ValueType
		{
			get
			{
				return ValueTypes.SizeOfStorageBlock;
			}
		}

		internal override DataFieldTypes Type
		{
			get
			{
				return DataFieldTypes.DIF_8_BIT_INTEGER;
			}
		}

		internal override VIF_CODES VifCode
		{
			get
			{
				return VIF_CODES.VIF_FD_SIZE_OF_STORAGE_BLOCK;
			}
		}

		public override byte Number
		{
			get
			{
				return 0x39;
			}
		}

		public override bool IsReadOnly
		{
			get
			{
				return false;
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

		public byte MinSize
		{
			get
			{
				return 0x00;
			}
		}

		public byte MaxSize
		{
			get
			{
				// 0x10 is 16, well inside the seven size bits, so a size that passes validation
				// never reaches bit 7.
				return 0x10;
			}
		}

		#endregion

		#region ** inherited methods

		protected override void ValidateOnEncode(Data.ProfileSize value)
		{
			// The type must lie between Mbus and Apa, because only one bit holds it.
			ValidationUtils.ThrowIfIsOutOfRange(ProfileTypes.Mbus,ProfileTypes.Apa,value.Type);
			// An Apa profile needs a size of at least 1, while an Mbus profile may have size 0.
			// Both share the upper limit MaxSize.
			int minSize=value.Type==ProfileTypes.Apa?1:MinSize;
			ValidationUtils.ThrowIfIsOutOfRange(minSize,MaxSize,value.Size);
		}

		public override Data.ProfileSize OnDecode(Parameter parameter)
		{
			byte val=parameter.Data[0];
			return new Data.ProfileSize
				{
					Type=(ProfileTypes) (byte) (val>>7),
					Size=(byte)(val&0x7F)

				};
		}

		protected override byte[] OnEncode(Data.ProfileSize value)
		{
			byte[] data=new byte[1];
			// Example: a type value of 1 with size 16 gives 0x80 | 0x10 = 0x90. Decoding 0x90
			// returns type 1 and size 16.
			data[0]=(byte) (value.Size|((byte)value.Type<<7));
			Parameter.Decode(data);
			// The byte is loaded into the parameter first, so the returned Parameter.Data holds
			// the packed value.
			return Parameter.Data;
		}
		#endregion
	}

}
