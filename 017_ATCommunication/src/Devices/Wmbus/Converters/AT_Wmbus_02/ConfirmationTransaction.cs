/*
 * Completes a transaction as soon as the converter acknowledges a request, without sending
 * anything itself and without parsing a response frame. Each received chunk is scanned byte by
 * byte. The first byte that forms a command field accepted by the request's command field ends the
 * transaction as successful, with no response attached.
 */
using System;
using AT.Communication.Protocols.BT1;
using AT.Prototypes;

namespace AT.Communication.Devices.Wmbus.Converters.AT_Wmbus_02
{
    class ConfirmationTransaction : TransactionBase<Frame, TransactionCompletedArgs>
    {
        #region Constructor
        public ConfirmationTransaction(Frame request, TimeSpan timeout, IDataSource dataSource)
        : base(request, timeout, dataSource)
        {

        }
        #endregion

        #region Properites
        protected override bool IsBufferingData
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Left empty: this transaction only watches for the acknowledgement and writes nothing.
        /// </summary>
        protected override void SendRequest()
        {
        }

        protected override void OnDataRecived(byte[] dataReceived)
        {
            if (dataReceived == null)
            {
                return;
            }
            var frameToSend = Request;
            if (frameToSend == null || frameToSend.CommandField == null)
            {
                return;
            }
            // Each byte is tried on its own as a command field. Bytes that do not validate are
            // ignored, and the rest of the chunk after a match is not examined.
            foreach (var data in dataReceived)
            {
                var cf = new CommandField(data);
                if (frameToSend.CommandField.ValidateAnswer(cf))
                {
                    OnTransactionCompleted(new TransactionCompletedArgs { Canceled = false, Request = frameToSend, Response = null, Timeout = false });
                    return;
                }
            }
        }

        /// <summary>
        /// Throws NotSupportedException; completion is signalled from OnDataRecived instead, with
        /// Response left null.
        /// </summary>
        protected override Frame GetResponse(byte[] dataReceived, Frame request)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
