/*
 * Internal callback given the finished command and its completion arguments.
 */
namespace AT.Communication.Procedures.Bases.Commands
{
    internal delegate void CommandCompletedEventHandler(CommandBase command, CommandCompletedEventArgs args);
}
