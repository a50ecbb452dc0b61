/*
 * Implements the ICrc framing operations shared by the two-byte checksums, leaving only
 * CalculateCrc to subclasses. A frame is a run of payload bytes followed by its two check bytes.
 * CheckCrc and InsertCrc therefore compute over the range minus its last CrcLength bytes.
 * AppendCrc builds a new array with the check bytes at the end, and RemoveCrc copies everything
 * but them. The byte order of the check value is whatever CalculateCrc returns.
 */
using System;
using System.Collections.Generic;

namespace Apt.Utils.Checksum
{
	public abstract class Crc16Base : ICrc
	{
		#region Methods

		public abstract byte[] CalculateCrc(byte[] data, int index, int length);

		#endregion Methods

		#region Properties

		public int CrcLength
		{
			get { return 2; }
		}

		#endregion Properties

		#region Interface implementations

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

			if (length < CrcLength)
			{
				throw new ArgumentOutOfRangeException("length");
			}

            // For index 0 and length 10, the CRC covers bytes 0 to 7 and is compared against bytes
            // 8 and 9, in the order CalculateCrc returns them.
            var calculatedCrc = CalculateCrc(data, index, length - CrcLength);
            if (calculatedCrc == null || calculatedCrc.Length != CrcLength)
            {
                throw new Exception("Calculated crc is invalid");
            }
			
			return (calculatedCrc[0] == data[index + length - 2]) && (calculatedCrc[1] == data[index + length - 1]);
		}

		public byte[] AppendCrc(byte[] data)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}

			var result = new byte[data.Length + CrcLength];
            var calculatedCrc = CalculateCrc(data, 0, data.Length);
            if (calculatedCrc == null || calculatedCrc.Length != CrcLength)
            {
                throw new Exception("Calculated crc is invalid");
            }

			data.CopyTo(result, 0);
			calculatedCrc.CopyTo(result, result.Length - CrcLength);

			return result;
		}

		/// <summary>
		/// Copies all bytes except the trailing CrcLength, without verifying them.
		/// </summary>
		public byte[] RemoveCrc(byte[] data)
		{
			var result = new byte[data.Length - CrcLength];
			Array.Copy(data, 0, result, 0, result.Length);
			return result;
		}

		public void InsertCrc(byte[] data)
		{
			InsertCrc(data, 0);
		}

		public void InsertCrc(byte[] data, int index)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}

			InsertCrc(data, index, data.Length - index);
		}

		/// <summary>
		/// Overwrites the last CrcLength bytes of the range in place with the CRC of the bytes
		/// before them, so the caller must reserve room for them at the end of the range.
		/// </summary>
		public void InsertCrc(byte[] data, int index, int length)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}

			if ((index < 0) || (length < CrcLength) || (index + length > data.Length))
			{
				throw new ArgumentOutOfRangeException("data");
			}

			var calculatedCrc = CalculateCrc(data, index, length - CrcLength);

			for (var crcIndex = 0; crcIndex < CrcLength; crcIndex++)
			{
				data[(index + length + crcIndex) - CrcLength] = calculatedCrc[crcIndex];
			}
		}

		#endregion Interface implementations
	}
}
