/*
 * Decodes an eight-byte test reply into a RadioData built from a scaled level byte, a scaled
 * signed offset byte and three 16-bit counters; the request has no payload.
 */
using System;
using AT.Communication.Protocols.AT_WMBUS_16_PROG.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Overlay
{
  public class OverlayRadioTestRxCommand : CommandDataBase
  {
    public RadioData RadioData { get; private set; }
    public override CommandTypes Type
    {
      get { return CommandTypes.OverlayRadioTestRx; }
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
      if (data.Length != 8)
      {
        throw new ArgumentOutOfRangeException("data");
      }

      // Byte 0 steps by 0.5 upward from -130: 0 gives -130, 100 gives -80 and 255 gives -2.5.
      double pa = data[0] * 0.5 - 130;
      // Byte 1 is read as signed: 0x02 gives 4231.77, 0xFE gives -4231.77 and then -2115.89 after
      // the step added below, and 0xFF gives -2115.89 and then 0.
      double fc = (sbyte)data[1] * 2115.885417;
      if (fc < 0)
      {
        fc = fc + 2115.885417;
      }
      // The counters come from bytes 2-3, 4-5 and 6-7, each read by BitConverterExtension.ToUInt16
      // with its flag set to false.
      UInt16 txOk = BitConverterExtension.ToUInt16(data, 2, false);
      UInt16 rxOk = BitConverterExtension.ToUInt16(data, 4, false);
      UInt16 err = BitConverterExtension.ToUInt16(data, 6, false);

      RadioData = new RadioData(pa, fc, txOk, rxOk, err);
    }
  }
}
