/*
 * Command step that sets the AES key on the communication handler, using the procedure's timeout.
 * The handler's reply frame completes it: Error with the frame's exception when HasError is set,
 * and success otherwise.
 */
using System;
using AT.Communication.Procedures.Bases.Commands;
using AT.Communication.Protocols.BT1;
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Procedures.Bases
{
    internal class SetCommunicationHandlerEncryptionKey : CommandBase
    {
        private readonly byte[] _aesKey;

        public SetCommunicationHandlerEncryptionKey(byte[] aesKey)
        {
            if (aesKey == null)
                throw new ArgumentNullException("aesKey");

            _aesKey = aesKey;
        }

        internal override void ResponseReceived(FrameBase frameBase)
        {
            if (frameBase.HasError)
            {
                OnCompleted(CommandStatus.Error, frameBase.Exception);
                return;
            }
            OnCompleted(CommandStatus.CompletedSuccessfully, null);
        }

        /// <summary>
        /// An exception thrown here or by the handler, such as NfcVCommunicationHandler's
        /// NotSupportedException, becomes an Error completion through CommandBase.Run.
        /// </summary>
        internal override void OnRun(CommunicationHandlerBase communicationHandler, TimeSpan timeout)
        {
            if (communicationHandler == null)
                throw new ArgumentNullException("communicationHandler");

            communicationHandler.SetEncryptionKey(_aesKey, timeout);
        }
    }
}
