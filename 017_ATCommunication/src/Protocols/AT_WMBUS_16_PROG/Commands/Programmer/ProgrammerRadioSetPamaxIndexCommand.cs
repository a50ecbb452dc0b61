/*
 * Sends one index byte fixed at construction and reads nothing back.
 */
using System;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Programmer
{
  public class ProgrammerRadioSetPamaxIndexCommand : CommandDataBase
  {
    public byte Index { get; private set; }
    public override CommandTypes Type
    {
      get { return CommandTypes.ProgrammerRadioSetPamaxIndex; }
    }

    public ProgrammerRadioSetPamaxIndexCommand(byte index)
    {
      Index = index;
    }

    protected override void DecodeCommandData(byte[] commandData)
    {
    }

    protected override byte[] EncodeCommandData()
    {
      // The single payload byte is Index as given; no range is checked.
      return new byte[] { Index };
    }

    public override void DecodeRecivedData(byte[] data)
    {
    }
  }
}
