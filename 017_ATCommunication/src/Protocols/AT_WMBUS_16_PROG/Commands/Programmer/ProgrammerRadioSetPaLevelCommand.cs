/*
 * Sends a power level and its index as two payload bytes and reads nothing back.
 */
using System;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Programmer
{
  public class ProgrammerRadioSetPaLevelCommand : CommandDataBase
  {
    public byte PowerLevel { get; private set; }
    public byte Index { get; private set; }
    public override CommandTypes Type
    {
      get { return CommandTypes.ProgrammerRadioSetPaLevel; }
    }

    public ProgrammerRadioSetPaLevelCommand(byte index, byte powerLevel)
    {
      Index = index;
      PowerLevel = powerLevel;
    }

    protected override void DecodeCommandData(byte[] commandData)
    {
    }

    protected override byte[] EncodeCommandData()
    {
      // The level comes before the index even though the constructor takes the index first, so
      // (index 1, level 0x7F) encodes as 7F 01.
      return new byte[] { PowerLevel, Index };
    }

    public override void DecodeRecivedData(byte[] data)
    {
    }
  }
}
