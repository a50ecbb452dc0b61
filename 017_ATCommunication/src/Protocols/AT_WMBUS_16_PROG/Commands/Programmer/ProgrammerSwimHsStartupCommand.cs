/*
 * Defines a command for CommandTypes.ProgrammerSwimHsStartup that sends no payload bytes and
 * ignores any reply data.
 */
using System;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Programmer
{
  public class ProgrammerSwimHsStartupCommand : CommandDataBase
  {
    public override CommandTypes Type
    {
      get { return CommandTypes.ProgrammerSwimHsStartup; }
    }

    protected override void DecodeCommandData(byte[] commandData)
    {
    }

    protected override byte[] EncodeCommandData()
    {
      // Returns a new empty array on each call.
      return new byte[0];
    }

    public override void DecodeRecivedData(byte[] data)
    {
    }
  }
}
