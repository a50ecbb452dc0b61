/*
 * Splits a six-byte reply into a minimum and a maximum byte for each of three detectors; the
 * request has no payload, and the properties stay null until a reply is decoded.
 */
using System;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Overlay
{
  public class OverlayOpticGetAdcCfgCommand : CommandDataBase
  {
    public byte? Det1Min { get; private set; }
    public byte? Det1Max { get; private set; }
    public byte? Det2Min { get; private set; }
    public byte? Det2Max { get; private set; }
    public byte? Det3Min { get; private set; }
    public byte? Det3Max { get; private set; }
    public override CommandTypes Type
    {
      get { return CommandTypes.OverlayOpticGetAdcCfg; }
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
      if (data.Length != 6)
      {
        throw new ArgumentOutOfRangeException("data");
      }
      // The order is fixed as min then max for detectors 1, 2 and 3, the same order in which
      // OverlayOpticSetAdcCfgCommand writes them.
      Det1Min = data[0];
      Det1Max = data[1];
      Det2Min = data[2];
      Det2Max = data[3];
      Det3Min = data[4];
      Det3Max = data[5];
    }
  }
}
