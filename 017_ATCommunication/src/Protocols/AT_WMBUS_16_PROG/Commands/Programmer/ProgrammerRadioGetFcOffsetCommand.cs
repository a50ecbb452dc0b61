/*
 * Reads a two-byte reply as a signed 12-bit frequency offset; the request has no payload.
 */
using System;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Programmer
{
  public class ProgrammerRadioGetFcOffsetCommand : CommandDataBase
  {
    public Int16? FcOffset { get; private set; }
    public override CommandTypes Type
    {
      get { return CommandTypes.ProgrammerRadioGetFcOffset; }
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

      // Swaps the caller's two bytes in place so the little-endian BitConverter treats byte 0 as
      // the high byte.
      Array.Reverse(data);
      Int16 offset = BitConverter.ToInt16(data, 0);
      // Values from 0x800 up have bit 11 set and get the upper nibble filled: 08 00 becomes 0xF800
      // = -2048, and 00 05 stays 5.
      if (offset >= 0x800)
      {
        offset = (Int16)((UInt16)offset | 0xF000);
      }
      FcOffset = offset;
    }
  }
}
