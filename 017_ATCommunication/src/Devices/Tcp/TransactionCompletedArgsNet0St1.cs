namespace AT.Communication.Devices.Tcp
{
    using AT.Communication.Protocols.Frames;

    /// <summary>
    /// Holds arguments for transaction completion for device based on NET0 and St1 protocol.
    /// </summary>
    public class TransactionCompletedArgsNet0St1 : TransactionCompletedArgs<FrameBase>
    {

    }
}
