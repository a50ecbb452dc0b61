using System;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Programmer
{
  /// <summary>
  /// Stores a frequency offset, which must fit 12-bit two's complement: -2048 to 2047.
  /// </summary>
  public class ProgrammerRadioSaveFcOffsetCommand : CommandDataBase
  {
    public static Int16 MinFcOffset = (Int16)(Math.Pow(2, 11) * -1);
    public static Int16 MaxFcOffset = (Int16)(Math.Pow(2, 11) - 1);
    public Int16 FcOffset { get; private set; }
    public override CommandTypes Type
    {
      get { return CommandTypes.ProgrammerRadioSaveFcOffset; }
    }

    public ProgrammerRadioSaveFcOffsetCommand(Int16 fcOffset)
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
      // The bytes are reversed to big-endian order, then packed into the frame layout.
      Byte[] data = BitConverter.GetBytes(FcOffset);
      Array.Reverse(data);
      // The sign is carried into bit 3 of the high byte (bit 11 of the value) when the high byte
      // is above 0x80, as for negative values like -1 (0xFF, 0xFF).
      if (data[0] > 0x80)
      {
        data[0] |= 0x08;
      }
      // Only the low nibble of the high byte is kept, so bits 8 to 11 go out as the upper part of
      // the value.
      data[0] &= 0x0F;
      return data;
    }

    public override void DecodeRecivedData(byte[] data)
    {
    }
  }
}
