/*
 * Defines the "RD" command, which adds no fields or encoding of its own.
 */
namespace AT.Communication.Protocols.CerisDongle.Commands.Commands
{
  public class ReadDongleConfiguration : CommandBase
  {
    public override string Command
    {
      get { return "RD"; }
    }

    public ReadDongleConfiguration()
    {
    }
  }
}
