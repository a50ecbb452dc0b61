/*
 * Turns a four-byte reply into a ProgramerSerialNumber through Bcd.ToUInt32; the request has no
 * payload, and SerialNumber stays null until a reply is decoded.
 */
using System;
using AT.Communication.Protocols.AT_WMBUS_16_PROG.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Programmer
{
  public class ProgrammerGetSerialNumberCommand : CommandDataBase
  {
    public ProgramerSerialNumber SerialNumber { get; private set; }
    public override CommandTypes Type
    {
      get { return CommandTypes.ProgrammerGetSerialNumber; }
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
      // The unchecked cast keeps only the low 16 bits of the decoded value, so 70000 would become
      // 4464 before it reaches ProgramerSerialNumber.
      SerialNumber = new ProgramerSerialNumber((UInt16)Bcd.ToUInt32(data, false));
    }
  }
}
