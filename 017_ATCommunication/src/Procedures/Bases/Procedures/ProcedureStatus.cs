/*
 * Procedure outcome; CompletedSuccessfully is 0, the default value.
 */
namespace AT.Communication.Procedures.Bases.Procedures
{
    public enum ProcedureStatus
    {
        CompletedSuccessfully,
        Timeout,
        Aborted,
        Error,
    }
}
