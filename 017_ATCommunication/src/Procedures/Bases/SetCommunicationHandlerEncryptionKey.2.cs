/*
 * Command that installs an AES key on the communication handler instead of sending a device frame
 * of its own. The frame later passed to ResponseReceived completes the command with Error and that
 * frame's exception when HasError is set, and with success otherwise.
 */
using System;
using AT.Communication.Procedures.Bases.Commands;

namespace AT.Communication.Procedures.Bases
{
    internal class SetCommunicationHandlerEncryptionKey : CommandBase
    {
        readonly byte[] _aesKey;

        public SetCommunicationHandlerEncryptionKey(byte[] aesKey)
        {
            if (aesKey == null) throw new ArgumentNullException(nameof(aesKey));

            // The caller's array is stored by reference, so changing it before the command runs
            // changes the key that is sent.
            _aesKey = aesKey;
        }

        internal override void ResponseReceived(Protocols.Frames.FrameBase frameBase)
        {
            if (frameBase.HasError)
            {
                OnCompleted(CommandStatus.Error, frameBase.Exception);
            }
            else
            {
                OnCompleted(CommandStatus.CompletedSuccessfully , null);
            }
        }

        internal override void OnRun(CommunicationHandlerBase communicationHandler, TimeSpan timeout)
        {
            if (communicationHandler == null) throw new ArgumentNullException(nameof(communicationHandler));

            communicationHandler.SetEncryptionKey(_aesKey, timeout);
        }
    }
}
