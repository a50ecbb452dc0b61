/*
 * Computes Fletcher check bytes from two running sums modulo 255. The two bytes are chosen so that
 * running them through the same sums after the payload leaves both sums at zero modulo 255.
 */
using System;

namespace Apt.Utils.Checksum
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

			// An index at or past the array end throws even when length is zero.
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

			for (var i = index; i < index + length; i++)
			{
				var val = data[i];
				sum1 = (byte)((sum1 + val) % 255);
				sum2 = (byte)((sum2 + sum1) % 255);
			}

			var crc1 = (byte)(255 - ((sum1 + sum2) % 255));
			var crc2 = (byte)(255 - ((sum1 + crc1) % 255));

			return new[] { crc1, crc2 };
		}

		#endregion Methods
	}
}
