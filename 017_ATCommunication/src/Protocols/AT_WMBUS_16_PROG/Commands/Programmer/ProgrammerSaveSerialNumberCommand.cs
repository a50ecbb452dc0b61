/*
 * Encodes a ProgramerSerialNumber's SerialRegister as the payload through Bcd.GetBytes and reads
 * nothing back.
 */
using AT.Communication.Protocols.AT_WMBUS_16_PROG.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Programmer
{
  public class ProgrammerSaveSerialNumberCommand : CommandDataBase
  {
    public ProgramerSerialNumber SerialNumber { get; private set; }
    public override CommandTypes Type
    {
      get { return CommandTypes.ProgrammerSaveSerialNumber; }
    }

    public ProgrammerSaveSerialNumberCommand(ProgramerSerialNumber serialNumber)
    {
      SerialNumber = serialNumber;
    }

    protected override void DecodeCommandData(byte[] commandData)
    {
    }

    protected override byte[] EncodeCommandData()
    {
      // SerialRegister is cast to int before encoding; a null SerialNumber, which the constructor
      // accepts, throws NullReferenceException here rather than at construction.
      return Bcd.GetBytes((int)SerialNumber.SerialRegister, true);
    }

    public override void DecodeRecivedData(byte[] data)
    {
    }
  }
}
