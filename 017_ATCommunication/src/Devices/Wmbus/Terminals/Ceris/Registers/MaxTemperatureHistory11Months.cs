/*
 * Read-only register number 28 that maps 22 bytes to eleven 16-bit readings, stored as uint, and
 * back, two bytes per reading, with the last pair mapped to the last element.
 */
using System;
using System.Text;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers
{
    public class MaxTemperatureHistory11Months : Register<uint[]>
    {
    public override bool IsReadOnly
    {
      get { return true; }
    }

    public override byte Length
    {
      get { return 22; }
      set { }
    }

    public override byte Number
    {
      get { return 28; }
    }


    protected override uint[] OnDecode(byte[] data)
    {
      if (data.Length < Length)
      {
        throw new ArgumentOutOfRangeException(nameof(data));
      }

      var result = new uint[11];

      // Walks backward from the end of the input, so a longer buffer uses only its final 22 bytes.
      // For 24 bytes, offsets 22 down to 2 fill result[10..0], and bytes 0-1 are skipped.
      for (int i = data.Length - 2, j = result.Length - 1; i >= 0 && j >= 0; i -= 2)
      {
        result[j--] = data.ToUInt16(i, true);
      }

      return result;
    }

    protected override byte[] OnEncode(uint[] value)
    {
      if (value.Length < 11)
      {
        throw new ArgumentOutOfRangeException(nameof(value));
      }

      var buffer = new byte[Length];

      // Fills from the end of both arrays, so with 12 elements value[0] is dropped.
      for (int i = buffer.Length - 2, j = value.Length - 1; i >= 0 && j >= 0; i -= 2)
      {
        value[j--].GetBytes(true, buffer, i);
      }

      return buffer;
    }

  }
}
