/*
 * Builds a write of either a single byte or a 128-byte block to a 16-bit address; the constructor
 * checks the length and then the range, and the payload is a four-byte header followed by the
 * data.
 */
using System;
using AT.Communication.Protocols.AT_WMBUS_16_PROG.Data;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Programmer
{
  public class ProgrammerSwimWriteDataCommand : CommandDataBase
  {
    public UInt16 MemoryAddress { get; private set; }
    public Byte[] BytesToWrite { get; private set; }
    public byte[] ReadData { get; private set; }
    public override CommandTypes Type
    {
      get { return CommandTypes.ProgrammerSwimWriteData; }
    }

    public ProgrammerSwimWriteDataCommand(UInt16 memoryAddress, byte[] bytesToWrite)
    {
      if (bytesToWrite == null)
      {
        throw new ArgumentNullException("bytesToWrite");
      }
      // Any length other than 1 or 128 is rejected before Mcu.ValidateMememoryRange runs, and 128
      // still fits the byte cast below.
      if (bytesToWrite.Length != 128 && 
          bytesToWrite.Length != 1)
      {
        throw new ArgumentOutOfRangeException("bytesToWrite", "Can only write one block 128 bytes or one byte");
      }
      MemoryAddress = memoryAddress;
      // The array is kept by reference, so changes the caller makes after construction appear in
      // the encoded payload.
      BytesToWrite = bytesToWrite;
      Mcu.ValidateMememoryRange(memoryAddress, (byte)bytesToWrite.Length);
    }

    protected override void DecodeCommandData(byte[] commandData)
    {
    }

    protected override byte[] EncodeCommandData()
    {
      // The header follows the read command's layout, with the data length as the count: one byte
      // 0xAB to 0x4000 gives 00 40 00 01 AB, and a full block gives 132 bytes.
      byte[] data = new byte[4 + BytesToWrite.Length];
      data[0] = 0;
      data[1] = (byte)(MemoryAddress >> 8);
      data[2] = (byte)(MemoryAddress & 0xFF);
      data[3] = (byte)BytesToWrite.Length;
      BytesToWrite.CopyTo(data, 4);
      return data;
    }


    public override void DecodeRecivedData(byte[] data)
    {
    }
  }
}
