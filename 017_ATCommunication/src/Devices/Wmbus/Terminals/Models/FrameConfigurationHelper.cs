/*
 * Converts a register list to a fixed-length byte array and back, padding unused registers with a
 * filler byte.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Protocols.Wmbus.Parameters.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.Models
{
	internal class FrameConfigurationHelper
	{
		/// <summary>
		/// Pads value to exactly regLenght bytes with noRegisterValue, so [1, 2] with length 4 and
		/// filler 0xFF gives [1, 2, 0xFF, 0xFF]; an empty list gives all filler, and a longer one
		/// throws.
		/// </summary>
		internal static byte[] Encode(IList<byte> value, int regLenght, byte noRegisterValue)
		{
			if (value == null) throw new ArgumentNullException("value");
			if (value.Count > regLenght) throw new ArgumentException(string.Format("The length of value can't be longer than {0}.", regLenght));

			var data = new byte[regLenght];
			if (!value.Any())
			{				
				data.Fill(0, data.Length, noRegisterValue);
				return data;
			}

			for (int i = 0; i < value.Count; i++)
			{				
				data[i] = value[i];
			}

			if (value.Count < data.Length)
			{
				data.Fill(value.Count, data.Length - value.Count, noRegisterValue);
			}

			return data;
		}

		/// <summary>
		/// Filler bytes are kept, and data shorter than regLenght throws IndexOutOfRangeException.
		/// </summary>
		internal static IList<byte> Decode(byte[] data, int regLenght)
		{
			var list = new List<byte>();

			for (int i = 0; i < regLenght; i++)
			{
				var register = data[i];				
				list.Add(register);
			}

			return list;
		}
	}
}
