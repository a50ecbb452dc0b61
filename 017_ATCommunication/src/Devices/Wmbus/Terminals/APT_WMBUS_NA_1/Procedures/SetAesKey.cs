/*
 * Procedure that queues one SetAesKey command carrying the new AES key and verification code; the
 * attempt limit and timeout go to ProcedureBase.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Commands;
using AT.Communication.Procedures.Bases;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Procedures
{
    public class SetAesKey : ProcedureBase
    {
        public SetAesKey(CommunicationHandlerBase communicationHandler, Device terminalDevice, int maxNumberOfDeviceConnectionAttempts, TimeSpan timeout, byte[] aesKey, byte[] verificationCode)
            : base(communicationHandler, terminalDevice, maxNumberOfDeviceConnectionAttempts, timeout)
        {
            // The arrays reach the command by reference and unchecked.
            AppendCommand(new Commands.SetAesKey(terminalDevice, aesKey, verificationCode));
        }
    }
}
