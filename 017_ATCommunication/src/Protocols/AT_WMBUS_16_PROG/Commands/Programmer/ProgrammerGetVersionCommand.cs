/*
 * Builds a System.Version from a four-byte reply; the request has no payload, and Version stays
 * null until a reply is decoded.
 */
using System;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Programmer
{
  public class ProgrammerGetVersionCommand : CommandDataBase
  {
    public Version Version { get; private set; }
    public override CommandTypes Type
    {
      get { return CommandTypes.ProgrammerGetVersion; }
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
      if (data.Length != 4)
      {
        throw new ArgumentOutOfRangeException("data");
      }
      // Byte 0 is not used; bytes 1 to 3 become major, minor and build, so 00 01 02 03 gives 1.2.3
      // with no revision part.
      Version = new Version(data[1], data[2], data[3]);
    }
  }
}
