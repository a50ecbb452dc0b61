/*
 * One-frame command that asks the device to read the listed register numbers, using the device's
 * T2 read frame.
 */
using System;
using System.Collections.Generic;

using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Commands.Bases;
using AT.Communication.Protocols.Wmbus;


namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Commands
{
    #region Class ReadRegistersCommand

    internal class ReadRegistersCommand : SendFrameCommand
    {
        /// <summary>
        /// Stored by reference, not copied; the frame is built only at run time, so changes to the
        /// collection before then are included.
        /// </summary>
        private readonly ICollection<byte> _numbersOfRegistersToRead;

        #region Constructors

        public ReadRegistersCommand(Device terminalDevice, ICollection<byte> numbersOfRegistersToRead) : base(terminalDevice)
        {
            // Checked here so an empty argument fails when the command is built, not later when it
            // runs.
            if (numbersOfRegistersToRead == null)
                throw new ArgumentNullException("numbersOfRegistersToRead");

            _numbersOfRegistersToRead = numbersOfRegistersToRead;
        }

        #endregion

        protected override Frame CreateFrame(Device terminalDevice)
        {
            return terminalDevice.GetFrameT2ToRead(_numbersOfRegistersToRead);
        }
    }

    #endregion
}
