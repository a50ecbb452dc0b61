/*
 * Sends a duty value from 0 to 100 as one payload byte and reads nothing back.
 */
using System;
using AT.Communication.Protocols.AT_WMBUS_16_PROG.Data;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Programmer
{
  public class ProgrammerPwmSetDutyCommand : CommandDataBase
  {
    public byte Duty { get; private set; }
    public override CommandTypes Type
    {
      get { return CommandTypes.ProgrammerPwmSetDuty; }
    }

    public ProgrammerPwmSetDutyCommand(byte duty)
    {
      // A byte cannot be negative, so this check only rejects 101 to 255, and it does so at
      // construction, before anything is encoded.
      if (duty > 100)
      {
        throw new ArgumentOutOfRangeException("duty", "NoFlow value 100%");
      }
      Duty = duty;
    }

    protected override void DecodeCommandData(byte[] commandData)
    {
    }

    protected override byte[] EncodeCommandData()
    {
      return new byte[] {Duty};
    }

    public override void DecodeRecivedData(byte[] data)
    {
    }
  }
}
