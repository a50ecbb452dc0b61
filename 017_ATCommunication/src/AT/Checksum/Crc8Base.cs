/*
 * Implements ICrc for one-byte checksums around an abstract CalculateCrc. The last byte of a
 * checked range holds the stored checksum, and AppendCrc places the computed one after the data.
 */
using System;

using AT.Checksum;

using Apt.Utils.Checksum;


namespace AT.Checksum
{
	public abstract class Crc8Base : ICrc
	{
		#region Methods

		#region ICrc Implementation

		public abstract byte CalculateCrc(byte[] data, int index, int length);

		public bool CheckCrc(byte[] data)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}

			return CheckCrc(data, 0, data.Length);
		}

		public bool CheckCrc(byte[] data, int index)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}

			if (index < 0)
			{
				throw new ArgumentOutOfRangeException("index");
			}

			// An index past the end gives a negative length, which the overload below rejects.
			return CheckCrc(data, index, data.Length - index);
		}

		public bool CheckCrc(byte[] data, int index, int length)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}

			if (index < 0)
			{
				throw new ArgumentOutOfRangeException("index");
			}

			if (length < 1)
			{
				throw new ArgumentOutOfRangeException("length");
			}

			// With length 1 the checksum covers no bytes; for the shown subclasses that yields 0,
			// so a single 0x00 byte passes.
			byte resultCrc = CalculateCrc(data, index, length - 1);

			return resultCrc == data[index + length - 1];
		}

		public byte[] AppendCrc(byte[] data)
		{
			byte[] result = new byte[data.Length + 1];

			byte[] crc = new[] { CalculateCrc(data, 0, data.Length) };
			data.CopyTo(result, 0);
			crc.CopyTo(result, result.Length - 1);

			return result;
		}

		#endregion

		#endregion
	}
}
