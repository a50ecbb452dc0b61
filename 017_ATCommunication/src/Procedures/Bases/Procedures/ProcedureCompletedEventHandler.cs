/*
 * Public callback given the finished procedure and its completion arguments.
 */
namespace AT.Communication.Procedures.Bases.Procedures
{
    public delegate void ProcedureCompletedEventHandler(ProcedureBase procedure, ProcedureCompletedEventArgs args);
}
