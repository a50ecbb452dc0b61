/*
 * Runs a caller-supplied delegate as the command's run step, passing it this command and the
 * timeout. The communication handler goes unused and response frames are ignored. Any exception
 * from the delegate completes the command with CommandStatus.Error.
 */
using System;
using AT.Communication.Procedures.Bases.CommandResult;
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Procedures.Bases.Commands
{
  internal class CustomCommand : CommandBase
  {
    public CustomCommand(Action<CustomCommand, TimeSpan> action)
    {
      if (action == null)
        throw new ArgumentNullException("action");
      
      _action = action;
    }

    internal override void OnRun(CommunicationHandlerBase communicationHandler, TimeSpan timeout)
    {
      try
      {
        _action.Invoke(this, timeout);
      }
      catch (Exception e)
      {
        OnCompleted(CommandStatus.Error, e);
      }
    }

    internal override void ResponseReceived(FrameBase frameBase)
    {
    }

    public override void Dispose()
    {
      base.Dispose();
      _action = null;
    }

    private Action<CustomCommand, TimeSpan> _action;
  }
}
