/*
 * Requests BytesToRead bytes from a 16-bit address and checks the reply length against that count;
 * the address and count are passed to Mcu.ValidateMememoryRange when the command is built.
 */
using System;
using AT.Communication.Protocols.AT_WMBUS_16_PROG.Data;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Programmer
{
  public class ProgrammerSwimReadDataCommand : CommandDataBase
  {
    public UInt16 MemoryAddress { get; private set; }
    public Byte BytesToRead { get; private set; }
    public byte[] ReadData { get; private set; }
    public override CommandTypes Type
    {
      get { return CommandTypes.ProgrammerSwimReadData; }
    }

    public ProgrammerSwimReadDataCommand(UInt16 memoryAddress, byte bytesToRead)
    {
      MemoryAddress = memoryAddress;
      BytesToRead = bytesToRead;
      // Runs after both properties are set, so the values are already stored when it is called.
      Mcu.ValidateMememoryRange(memoryAddress, bytesToRead);
    }

    protected override void DecodeCommandData(byte[] commandData)
    {
    }

    protected override byte[] EncodeCommandData()
    {
      // The payload is a 0x00 lead byte, the address high byte, the address low byte, then the
      // count: 0x8000 with 16 gives 00 80 00 10.
      return new [] { (byte)0x00, (byte)(MemoryAddress >> 8), (byte)(MemoryAddress & 0xFF), BytesToRead };
    }


    public override void DecodeRecivedData(byte[] data)
    {
      if (data == null)
      {
        throw new ArgumentNullException("data");
      }
      // The reply must match the requested count exactly; with a count of 0, an empty array is
      // accepted.
      if (data.Length != BytesToRead)
      {
        throw new ArgumentOutOfRangeException("data");
      }
      ReadData = data;

    }
  }
}
