/*
 * Sends a T2 read request for a set of register numbers. The device builds the frame from the
 * stored collection when the base command asks for it through CreateFrame.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Commands.Bases;
using AT.Communication.Protocols.Wmbus;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Commands
{
    internal class ReadRegistersCommand : SendFrameCommand
    {
        private readonly ICollection<byte> _numbersOfRegistersToRead;

        public ReadRegistersCommand(Device terminalDevice, ICollection<byte> numbersOfRegistersToRead)
            : base(terminalDevice)
        {
            // A null collection fails here, at construction, rather than later when the frame is
            // built.
            if (numbersOfRegistersToRead == null)
            {
                throw new ArgumentNullException("numbersOfRegistersToRead");
            }

            _numbersOfRegistersToRead = numbersOfRegistersToRead;
        }

        protected override Frame CreateFrame(Device terminalDevice)
        {
            return terminalDevice.GetFrameT2ToRead(_numbersOfRegistersToRead);
        }
    }
}
