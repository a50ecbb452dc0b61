/*
 * Internal command outcome, with the same names and values as ProcedureStatus.
 */
namespace AT.Communication.Procedures.Bases.Commands
{
    internal enum CommandStatus
    {
        CompletedSuccessfully,
        Timeout,
        Aborted,
        Error,
    }
}
