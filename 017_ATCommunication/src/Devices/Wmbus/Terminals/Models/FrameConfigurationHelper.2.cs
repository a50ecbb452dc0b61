/*
 * Converts between a list of register bytes and a fixed-length array. Encode copies the list into
 * an array of regLenght bytes and pads the unused slots with noRegisterValue. A list longer than
 * regLenght throws. Decode reads the first regLenght bytes back into a list.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.Models
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using Apt.Utils.Conversion;

	internal class FrameConfigurationHelper
	{
		internal static byte[] Encode(IList<byte> value, int regLenght, byte noRegisterValue)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			if (value.Count > regLenght)
			{
				throw new ArgumentException(
					String.Format("The length of value can't be longer than {0}.", regLenght));
			}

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

			// For example, value {1, 2} with length 4 and padding 0xFF becomes 1, 2, FF, FF.
			if (value.Count < data.Length)
			{
				data.Fill(value.Count, data.Length - value.Count, noRegisterValue);
			}

			return data;
		}

		internal static IList<byte> Decode(byte[] data, int regLenght)
		{
			var result = new List<byte>();

			for (int i = 0; i < regLenght; i++)
			{
				var register = data[i];
				result.Add(register);
			}

			return result;
		}
	}
}
