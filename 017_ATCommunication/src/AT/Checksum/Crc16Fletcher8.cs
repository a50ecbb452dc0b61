/*
 * Computes a Fletcher-style pair of check bytes from two running sums modulo 255. The check bytes
 * are chosen so that appending them brings both sums back to zero.
 */
using  System;

namespace AT.Checksum
{
	public class Crc16Fletcher8 : Crc16Base
	{
		#region Methods
		
		public override byte[] CalculateCrc(byte[] data, int index, int length)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}

			if (data.Length <= index)
			{
				throw new ArgumentOutOfRangeException("index");
			}

			if (data.Length < index + length)
			{
				throw new ArgumentOutOfRangeException("length");
			}

			byte sum1 = 0;
			byte sum2 = 0;

			for (int i = index; i < index + length; ++i)
			{
				byte b = data[i];

				sum1 = (byte)((sum1 + b) % 255);
				sum2 = (byte)((sum2 + sum1) % 255);
			}

			// Example: bytes 01 02 give sum1 3 and sum2 4, so check1 is 248 and check2 is 4.
			byte check1 = (byte)(255 - ((sum1 + sum2) % 255));
			byte check2 = (byte)(255 - ((sum1 + check1) % 255));

			return new[] {check1, check2};
		}

		#endregion
	}
}
