/*
 * Accepts a reply of exactly ten bytes and keeps it unparsed in Data; the request has no payload.
 */
using System;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Overlay
{
  public class OverlayOpticGetStateCommand : CommandDataBase
  {
    public byte[] Data { get; set; }
    public override CommandTypes Type
    {
      get { return CommandTypes.OverlayOpticGetState; }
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
      if (data.Length != 10)
      {
        throw new ArgumentOutOfRangeException("data");
      }
      // Stores the caller's array reference, not a copy, so later changes to that buffer show
      // through Data.
      Data = data;
    }
  }
}
