/*
 * Reads a one-byte reply into Index; the request has no payload.
 */
using System;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Programmer
{
  public class ProgrammerRadioGetPamaxIndexCommand : CommandDataBase
  {
    public byte Index { get; private set; }
    public override CommandTypes Type
    {
      get { return CommandTypes.ProgrammerRadioGetPamaxIndex; }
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
      if (data.Length != 1)
      {
        throw new ArgumentOutOfRangeException("data");
      }
      // Index is a plain byte, so before any reply it reads 0, which looks the same as a decoded
      // index of 0.
      Index = data[0];
    }
  }
}
