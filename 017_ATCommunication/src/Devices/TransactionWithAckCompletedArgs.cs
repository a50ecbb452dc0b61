/*
 * Transaction result where success also requires that the acknowledgement did not time out.
 */
namespace AT.Communication.Devices
{
    public class TransactionWithAckCompletedArgs<T> : TransactionCompletedArgs<T>
    {
        public bool AckTimeout { get; set; }

        public override bool CompletedSuccesful
        {
            get { return base.CompletedSuccesful && !AckTimeout; }
        }
    }
}
