/*
 * One-frame command that writes registers through the device's T2 save frame. A profile id, a
 * control byte, the events to reset and the register numbers are captured when the command is
 * built, then passed unchanged when the frame is created.
 */
using System.Collections.Generic;

using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Commands.Bases;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.WmbusParameters;

using AT.Communication.Procedures.Bases.Commands;
using AT.Communication.Protocols.Frames;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.ApplicationData.Headers;


namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Commands
{
    #region Class WriteRegistersCommand

    internal class WriteRegistersCommand : SendFrameCommand
    {
        /// <summary>
        /// These values are stored without any checks; their only use is as arguments to
        /// GetFrameT2ToSave.
        /// </summary>
        private readonly byte _profileId;
        private readonly ControlByte _controlByte;
        private readonly IEnumerable<global::AT.Models.Events.Types> _eventsToReset;
        private readonly IEnumerable<byte> _numbersOfRegistersToWrite;

        #region Constructors

        public WriteRegistersCommand(Device terminalDevice, byte profileId, ControlByte controlByte, IEnumerable<global::AT.Models.Events.Types> eventsToReset, IEnumerable<byte> numbersOfRegistersToWrite) : base(terminalDevice)
        {
            _profileId               = profileId;
            _controlByte             = controlByte;
            _eventsToReset           = eventsToReset;
            _numbersOfRegistersToWrite = numbersOfRegistersToWrite;
        }

        #endregion

        /// <summary>
        /// Called from SendFrameCommand.OnRun, so the frame is built from the device's current
        /// register values when the command runs, not when it is built.
        /// </summary>
        protected override Frame CreateFrame(Device terminalDevice)
        {
            return terminalDevice.GetFrameT2ToSave(_profileId,
                                                   _controlByte,
                                                   _eventsToReset,
                                                   _numbersOfRegistersToWrite);
        }
    }

    #endregion
}
