/*
 * Callback given the communication handler and its transaction completion arguments.
 */
namespace AT.Communication.Procedures.Bases
{
    public delegate void TransactionCompletedEventHandler(CommunicationHandlerBase communicationHandler, TransactionCompletedEventArgs args);
}
