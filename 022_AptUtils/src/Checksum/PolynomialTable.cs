/*
 * Builds and caches one 256-entry CRC lookup table per 16-bit polynomial. GetTable checks the
 * cache under a lock and builds a missing table once. Every later caller gets that same array,
 * which must not be changed.
 */
using System.Collections.Generic;

namespace Apt.Utils.Checksum
{
	internal static class PolynomialTable
	{
		#region Fields

		private static readonly Dictionary<ushort, ushort[]> Tables = new Dictionary<ushort, ushort[]>();

		#endregion

		#region Methods

		public static ushort[] GetTable(ushort polynomial)
		{
			lock (Tables)
			{
				ushort[] table;
				if (Tables.TryGetValue(polynomial, out table))
				{
					return table;
				}
				else
				{
					table = GetInitializedTable(polynomial);
					Tables.Add(polynomial, table);
					return table;
				}
			}
		}

		private static ushort[] GetInitializedTable(ushort polynomial)
		{
			ushort[] table = new ushort[0x100];
			for (int i = 0; i < table.Length; ++i)
			{
				ushort item = 0;
				// Example: for i = 1 the set bit reaches bit 15 on the last pass, so table[1]
				// equals the polynomial; table[0] is 0.
				ushort number = (ushort)(i << 8);

				for (int bit = 0; bit < 8; ++bit)
				{
					if (((item ^ number) & 0x8000) != 0)
					{
						item = (ushort)((item << 1) ^ polynomial);
					}
					else
					{
						item <<= 1;
					}
					number <<= 1;
				}
				table[i] = item;
			}

			return table;
		}
		
		#endregion
	}
}
