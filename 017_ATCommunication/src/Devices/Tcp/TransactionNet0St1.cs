namespace AT.Communication.Devices.Tcp
{
    using System;
    using AT.Communication.Protocols.Frames;
    using AT.Communication.Protocols.St1;
    using AT.Prototypes;

    /// <summary>
    /// Defines class for transaction between device and a data source based on St1 and Net0 protocols.
    /// </summary>
    public class TransactionNet0St1 : TransactionBase<FrameBase, TransactionCompletedArgsNet0St1>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TransactionNet0St1"/> class.
        /// </summary>
        /// <param name="request">The St1 frame.</param>
        /// <param name="timeout">The timeout.</param>
        /// <param name="dataSource">The source.</param>
        public TransactionNet0St1(Protocols.St1.Frame request, TimeSpan timeout, IDataSource dataSource)
            : base(request, timeout, dataSource)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TransactionNet0St1"/> class.
        /// </summary>
        /// <param name="request">The NET0 frame.</param>
        /// <param name="timeout">The timeout.</param>
        /// <param name="dataSource">The source.</param>
        public TransactionNet0St1(Protocols.Net0.Frame request, TimeSpan timeout, IDataSource dataSource)
            : base(request, timeout, dataSource)
        {
        }

        /// <summary>
        /// Gets a value indicating whether is collecting data from data source.
        /// </summary>
        /// <value>
        ///   <c>true</c> if is collecting data; otherwise, <c>false</c>.
        /// </value>
        protected override bool IsBufferingData { get { return true; } }

        protected override FrameBase GetResponse(byte[] dataReceived, FrameBase request)
        {
            // For St1 the single frame found is returned, or null if none is present.
            if (request is Protocols.St1.Frame)
            {
                return Protocols.St1.Frame.FindFrame(dataReceived);
            }

            if (request is Protocols.Net0.Frame)
            {
                // Only the first NET0 frame is used as the response. Any further frames in the
                // same buffer are ignored here.
                var frames = Protocols.Net0.Frame.FindFrames(dataReceived);
                if (frames != null && frames.Count > 0)
                {
                    return frames[0];
                }

                return null;
            }

            // GetTransaction only builds transactions for St1 or NET0 frames, so other types never
            // arrive through that path.
            throw new Exception("Request is neither NET0 nor ST1 format");
        }
    }
}
