/*
 * Command that produces the frame for one operation code. It chooses between the terminal device's
 * GetSndUd2Frame and GetSndUd1Frame builders and forwards an optional time to set. All choices are
 * fixed at construction.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Enums;
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures.Commands
{
    class SendFrameCommand : CommandBase
    {
        private readonly OperationCodes _operation;
        /// <summary>
        /// This flag is honoured only for the five read operations listed in CreateFrame; every
        /// other operation ignores it.
        /// </summary>
        private readonly bool _useSndUd2;
        private readonly DateTime? _timeToSet;

        public SendFrameCommand(OperationCodes operation, bool useSndUd2, Device terminalDevice, bool alwaysCreateNewFrame, DateTime? timeToSet = null)
            : base(terminalDevice, alwaysCreateNewFrame)
        {
            _operation = operation;
            _useSndUd2 = useSndUd2;
            _timeToSet = timeToSet;
        }

        /// <summary>
        /// Example: History with _useSndUd2 true gives GetSndUd2Frame. History with false breaks
        /// out to the final return, and Bootloader with true still goes to default; both give
        /// GetSndUd1Frame.
        /// </summary>
        protected override FrameBase CreateFrame(TerminalDeviceBase terminalDevice)
        {
            switch (_operation)
            {
                case OperationCodes.Basic:
                case OperationCodes.History:
                case OperationCodes.HistoryMax:
                case OperationCodes.ConfigRead:
                case OperationCodes.Statistical:
                    if (_useSndUd2)
                        return TerminalDevice.GetSndUd2Frame(_operation, _timeToSet);
                    break;
                default:
                    return TerminalDevice.GetSndUd1Frame(_operation, _timeToSet);
            }

            // Reached only by one of the five read operations when _useSndUd2 is false.
            return TerminalDevice.GetSndUd1Frame( _operation, _timeToSet );
        }
    }
}
