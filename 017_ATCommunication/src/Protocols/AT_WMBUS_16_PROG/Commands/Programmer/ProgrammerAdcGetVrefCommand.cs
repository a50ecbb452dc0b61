/*
 * Converts a two-byte reply into Vcc by dividing a fixed constant by the 16-bit reading; the
 * request has no payload.
 */
using System;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Programmer
{
  public class ProgrammerAdcGetVrefCommand : CommandDataBase
  {
    public double? Vcc { get; private set; }
    public override CommandTypes Type
    {
      get { return CommandTypes.ProgrammerAdcGetVref; }
    }

    protected override void DecodeCommandData(byte[] commandData)
    {
    }

    protected override byte[] EncodeCommandData()
    {
      return new byte[0];
    }

    public override void DecodeRecivedData(byte[] data)
    {
      if (data == null)
      {
        throw new ArgumentNullException("data");
      }
      if (data.Length != 2)
      {
        throw new ArgumentOutOfRangeException("data");
      }

      // Reverses the caller's array in place so BitConverter reads byte 0 as the high byte.
      Array.Reverse(data);
      UInt16 vref = BitConverter.ToUInt16(data, 0);
      // This is double division: bytes 06 00 give 1536 and 5013504 / 1536 = 3264, while a reading
      // of 0 yields positive infinity, not an exception.
      Vcc = 5.013504e+06 / vref;
    }
  }
}
