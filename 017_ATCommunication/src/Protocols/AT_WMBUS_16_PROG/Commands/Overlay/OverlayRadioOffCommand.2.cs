/*
 * Defines a command for CommandTypes.OverlayRadioOff with an empty payload and no reply parsing.
 */
using System;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Overlay
{
  public class OverlayRadioOffCommand : CommandDataBase
  {
    public override CommandTypes Type
    {
      get { return CommandTypes.OverlayRadioOff; }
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
