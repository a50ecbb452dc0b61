/*
 * Sends a T2 save frame that writes the given registers along with a control byte, an optional
 * list of event types to reset and a profile id. All arguments are stored unchanged and handed to
 * the device's GetFrameT2ToSave when the frame is created.
 */
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Commands.Bases;
using AT.Communication.Protocols.Wmbus;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Commands
{
    internal class WriteRegistersCommand : SendFrameCommand
    {
        private readonly byte _profileId;
        private readonly WmbusParameters.ControlByte _controlByte;
        private readonly IEnumerable<Types> _eventsToReset;
        private readonly IEnumerable<byte> _numbersOfRegistersToWrite;

        /// <summary>
        /// No argument is checked here. SaveRegisters passes null for eventsToReset when no event
        /// reset is requested.
        /// </summary>
        public WriteRegistersCommand(Device terminalDevice, byte profileId, WmbusParameters.ControlByte controlByte, IEnumerable<Types> eventsToReset, IEnumerable<byte> numbersOfRegistersToWrite)
            : base(terminalDevice)
        {
            _profileId = profileId;
            _controlByte = controlByte;
            _eventsToReset = eventsToReset;
            _numbersOfRegistersToWrite = numbersOfRegistersToWrite;
        }

        protected override Frame CreateFrame(Device terminalDevice)
        {
            return terminalDevice.GetFrameT2ToSave(_profileId, _controlByte, _eventsToReset, _numbersOfRegistersToWrite);
        }
    }
}
