/*
 * Accepts a reply of exactly eight bytes and exposes it as AllPowerLevels; the request has no
 * payload.
 */
using System;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Programmer
{
  public class ProgrammerRadioGetPaLevelsCommand : CommandDataBase
  {
    public byte[] AllPowerLevels { get; private set; }
    public override CommandTypes Type
    {
      get { return CommandTypes.ProgrammerRadioGetPaLevels; }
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
      // The received array is kept by reference, not copied, and AllPowerLevels stays null until a
      // reply is decoded.
      AllPowerLevels = data;
    }
  }
}
