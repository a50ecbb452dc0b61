/*
 * Transaction outcome, 0 to 3; a default value reads as CompletedSuccessfully.
 */
namespace AT.Communication.Procedures.Bases
{
    public enum TransactionStatus
    {
        CompletedSuccessfully,
        Timeout,
        Aborted,
        Error,
    }
}
