/*
 * Encodes an offset limited to -2048..2047 as two big-endian bytes that hold a 12-bit
 * two's-complement value; nothing is read back.
 */
using System;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Overlay
{
  public class OverlayRadioSaveFcOffsetCommand : CommandDataBase
  {
    /// <summary>
    /// Math.Pow gives -2048 and 2047, the limits of a signed 12-bit field; the constructor throws
    /// ArgumentOutOfRangeException outside them.
    /// </summary>
    public static Int16 MinFcOffset = (Int16)(Math.Pow(2, 11) * -1);
    public static Int16 MaxFcOffset = (Int16)(Math.Pow(2, 11) - 1);
    public Int16 FcOffset { get; private set; }
    public override CommandTypes Type
    {
      get { return CommandTypes.OverlayRadioSaveFcOffset; }
    }

    public OverlayRadioSaveFcOffsetCommand(Int16 fcOffset)
    {
      if (fcOffset > MaxFcOffset || fcOffset < MinFcOffset)
      {
        throw new ArgumentOutOfRangeException("fcOffset");
      }
      FcOffset = fcOffset;
    }

    protected override void DecodeCommandData(byte[] commandData)
    {
    }

    protected override byte[] EncodeCommandData()
    {
      Byte[] data = BitConverter.GetBytes(FcOffset);
      Array.Reverse(data);
      // The sign goes into bit 11 of the 12-bit value (bit 3 of the high byte) when the high byte is above 0x80.
      if (data[0] > 0x80)
      {
        data[0] |= 0x08;
      }
      // Clearing the top nibble leaves 12 bits: -1 goes from FF FF to 0F FF, and -2048 from F8 00
      // to 08 00, which the sign extension in OverlayRadioGetFcOffsetCommand turns back into the
      // same values.
      data[0] &= 0x0F;
      return data;
    }

    public override void DecodeRecivedData(byte[] data)
    {
    }
  }
}
