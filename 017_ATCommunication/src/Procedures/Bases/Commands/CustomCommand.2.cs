/*
 * Wraps a delegate as a command. OnRun passes the command itself and the timeout to the action, so
 * the action must call OnCompleted to finish it. An exception from the action completes the
 * command with Error, and incoming responses are ignored.
 */
using System;
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Procedures.Bases.Commands
{
    internal class CustomCommand : CommandBase
    {
        Action<CustomCommand, TimeSpan> _action;

        public CustomCommand(Action<CustomCommand, TimeSpan> action)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));

            _action = action;
        }

        internal override void OnRun(CommunicationHandlerBase communicationHandler, TimeSpan timeout)
        {
            try
            {
                _action(this, timeout);
            }
            catch (Exception ex)
            {
                OnCompleted(CommandStatus.Error, ex);
            }
        }

        internal override void ResponseReceived(FrameBase frameBase)
        {
        }

        public override void Dispose()
        {
            base.Dispose();
            // The delegate is released after the event is cleared, so a disposed command cannot
            // run its action again.
            _action = null;
        }
    }
}
