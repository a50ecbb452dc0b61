/*
 * Sends the chosen PwnChannel as a single payload byte and reads nothing back.
 */
using System;
using AT.Communication.Protocols.AT_WMBUS_16_PROG.Data;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Programmer
{
  public class ProgrammerPwmSetChannelOnCommand : CommandDataBase
  {
    public PwnChannel Channel { get; private set; }
    public override CommandTypes Type
    {
      get { return CommandTypes.ProgrammerPwmSetChannelOn; }
    }

    public ProgrammerPwmSetChannelOnCommand(PwnChannel channel)
    {
      Channel = channel;
    }

    protected override void DecodeCommandData(byte[] commandData)
    {
    }

    protected override byte[] EncodeCommandData()
    {
      // The cast narrows the enum to one byte, so only the low eight bits of its value reach the
      // payload.
      return new byte[] { (byte)Channel };
    }

    public override void DecodeRecivedData(byte[] data)
    {
    }
  }
}
