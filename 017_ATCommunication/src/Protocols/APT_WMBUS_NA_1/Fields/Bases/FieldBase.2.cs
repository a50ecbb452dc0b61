/*
 * The base for register fields defined by a width in bits, Length, and a bit offset, BitOffset,
 * counted from the low end of the last byte. It holds the raw Data, the IsRead flag and the last
 * Error, which HasError reports. Subclasses implement Decode(data, isRead). The overloads here
 * slice the needed bytes out of a larger buffer and turn Data into a BitArray. ApplyMask clears
 * the bits outside the field so that decoders see only the field's own bits.
 */
using System;
using System.Collections;
using AT.Communication.Protocols.Wmbus.Data;
using Apt.Utils.Conversion;
using Apt.Utils;
using AT.Communication.Registers;
using AT.Models.Parameters;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases
{
	public abstract class FieldBase : DisposableBase, IRegister
	{
		protected FieldBase()
		{	
			// Validation is on by default; FieldBaseT runs ValidateOnEncode on both decode and
			// encode while this flag is set.
			IsValidationTurnedOn = true;
		}


		public abstract byte Length { get; }


		public virtual byte BitOffset { get { return 0; } }


		public virtual bool IsRead { get; protected set; }

		public bool IsValidationTurnedOn { get; set; }


		public abstract byte Number { get; }


		public virtual bool Decode(byte[] data)
		{
			return Decode(data, true);
		}



		public virtual bool IsEvent { get { return false; } }


		public Exception Error { get; protected set; }


		public bool HasError { get { return Error != null; } }


		public virtual byte[] Data { get; protected set; }


		public virtual object ValueObject { get { return null; } }


		public abstract bool Decode(byte[] data, bool isRead);


		public IRegister[] IsDependentOn { get { return new IRegister[] { }; } }


		public abstract PermissionTypes Permissions { get; }


		public bool IsReadOnly { get { return Permissions <= PermissionTypes.WriteOrClear; } }


		public bool Decode(byte[] data, int index)
		{
			// The byte count is the bits needed rounded up. For example, Length 10 with BitOffset
			// 3 needs 13 bits and so 2 bytes, and a 24-bit field at offset 0 needs 3.
			int nBytes = (int)MathExtensions.Ceiling((decimal)(Length + BitOffset) / Bit.NumberOfBitsInByte, 0);

			if (nBytes + index > data.Length)
			{
				// IsRead and Error are set before the throw, so the failure is also kept on the
				// field.
				IsRead = true;

				Error = new ArgumentOutOfRangeException("index", "Invalid data size");

				throw Error;
			}

			var area = new byte[nBytes];

			Array.Copy(data, index, area, 0, area.Length);

			// Only a copy of the slice is decoded, so the masking in Decode does not change the
			// caller's buffer.
			return Decode(area);
		}

		public BitArray ToBitArray()
		{
			if (Data == null)
			{
				// With no data, the result is an empty array and not null.
				return new BitArray(0);
			}

            // The bit count is clamped to what Data holds after the offset. For example, a 16-bit
            // field at offset 4 over 2 bytes yields 12 bits.
            var length = BitOffset + Length <= Data.Length * Bit.NumberOfBitsInByte
                ? Length
                : Data.Length * Bit.NumberOfBitsInByte - BitOffset;

            var result = new BitArray(length);
			var offset = BitOffset;

			// Bytes are walked from the last, least significant one upward. Each bit found is
			// stored at the next lower index, so index 0 ends up holding the field's most
			// significant bit.
			for (int i = Data.Length - 1; i >= 0; i--)
			{
                int bit = offset % 9;

                offset -= (byte) bit;

				while (bit < Bit.NumberOfBitsInByte)
				{
					if (length == 0)
					{
						return result;
					}

					if ((Data[i] >> bit & Bit.One) != 0)
					{
						result[--length] = Bit.On;
					}
					else
					{
						length--;
					}

					bit++;
				}
			}

			return result;
		}

		protected void ApplyMask(byte[] data)
		{
			if (data == null || data.Length == 0) 
			{
				return;
			}

			if (BitOffset > 0 && BitOffset < Bit.NumberOfBitsInByte)
			{
				// The BitOffset low bits of the last byte lie below the field and are cleared. For
				// example, offset 3 keeps that byte's mask at 0xF8.
				data[data.Length-1] &= (byte)~((Bit.One << BitOffset) - 1); 
			}

			// Bits above BitOffset + Length in the first byte are cleared. With offset 3, Length
			// 10 and 2 bytes, data[0] is ANDed with 0x1F; when the end falls on a byte boundary
			// the whole first byte is cleared. Bytes between the first and last are never masked.
			if (BitOffset + Length < data.Length * Bit.NumberOfBitsInByte)
			{
				data[0] &= (byte)((Bit.One << (BitOffset + Length) % Bit.NumberOfBitsInByte) - 1);
			}
		}

        public ParameterBase[] GetParameters()
        {
            return new ParameterBase[] {};
        }

        internal abstract void Clear();
	}
}
