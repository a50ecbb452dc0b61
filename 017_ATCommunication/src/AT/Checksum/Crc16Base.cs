/*
 * Implements ICrc for 16-bit checksums on top of an abstract CalculateCrc. In a checked range, the
 * last two bytes hold the stored CRC. AppendCrc writes the computed CRC into that position, in the
 * byte order CalculateCrc returns.
 */
using  System;

using AT.Checksum;

using Apt.Utils.Checksum;


namespace AT.Checksum
{
	public abstract class Crc16Base : ICrc
	{
		#region Methods

		#region ICrc Implementation

		public abstract byte[] CalculateCrc(byte[] data, int index, int length);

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

			// An index past the end gives a negative length, which the three-argument overload
			// rejects as length.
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

			if (length < 2)
			{
				throw new ArgumentOutOfRangeException("length");
			}

			// Example: for 10 bytes with index 0 and length 10, the CRC of bytes 0 to 7 is
			// compared with bytes 8 and 9.
			byte[] crc = CalculateCrc(data, index, length - 2);
			// Each implementation must return exactly two bytes.
			if (crc == null || crc.Length != 2)
			{
				throw new Exception("Calculated crc is invalid");
			}

			return crc[0] == data[index + length - 2] && crc[1] == data[index + length - 1];
		}
		
		public byte[] AppendCrc(byte[] data)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}

			byte[] result = new byte[data.Length + 2];

			byte[] crc = CalculateCrc(data, 0, data.Length);
			if (crc == null || crc.Length != 2)
			{
				throw new Exception("Calculated crc is invalid");
			}

			data.CopyTo(result, 0);
			crc.CopyTo(result, result.Length - 2);

			return result;
		}

		#endregion

		#endregion
	}
}
