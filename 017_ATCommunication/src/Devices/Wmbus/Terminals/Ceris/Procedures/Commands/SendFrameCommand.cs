/*
 * Sends one operation code to the Ceris terminal. The frame is built only when the base class
 * calls CreateFrame, from the stored operation, the frame-kind flag and the optional time, and
 * CommandBase handles the reply.
 */
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Enums;
using AT.Communication.Exceptions;
using AT.Communication.Protocols.Frames;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures.Commands
{
    class SendFrameCommand : CommandBase
    {
        /// <summary>
        /// Chosen by the owning procedure; ReadProcedure and ExtendedReadProcedure map each
        /// FramesToRead flag to one code, with Configuration becoming ConfigRead.
        /// </summary>
        private readonly OperationCodes _operation;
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
        /// The terminalDevice parameter is not used; the stored TerminalDevice is cast instead,
        /// which holds because the constructor takes only a Ceris Device.
        /// </summary>
        protected override FrameBase CreateFrame(TerminalDeviceBase terminalDevice)
        {
            switch (_operation)
            {
                case OperationCodes.ClearAlarms:
                case OperationCodes.Basic:
                case OperationCodes.Statistical:
                case OperationCodes.History:
                case OperationCodes.HistoryMax:
                case OperationCodes.ConfigRead:
                    // Only ClearAlarms and the read codes honour useSndUd2. Every other code,
                    // including Bootloader, always goes through GetSndUd1Frame. _timeToSet is
                    // passed on in both cases and is null when not given.
                    if(_useSndUd2)
                        return ((Device)TerminalDevice).GetSndUd2Frame(_operation, _timeToSet);
                    else
                        return ((Device)TerminalDevice).GetSndUd1Frame(_operation, _timeToSet);
                // Reached, for example, by OperationBootloader from BootloaderProcedure.
                default:
                    return ((Device)TerminalDevice).GetSndUd1Frame(_operation, _timeToSet);
            }
        }
    }
}
