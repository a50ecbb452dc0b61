/*
 * Works like the verification command, but the frame the device builds writes the page and also
 * verifies it. The access code and page are fixed when the command is created, so each instance
 * sends one page.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Commands.Bases;
using AT.Communication.Protocols.Wmbus;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Commands
{
    /// <summary>
    /// Writes one bootloader page and has the device verify it.
    /// </summary>
    internal class BootloaderWriteAndVerificationCommand : SendFrameCommand
    {
        private readonly byte[] _accessCode;
        private readonly BootloaderPage _page;

        public BootloaderWriteAndVerificationCommand(Device terminalDevice, byte[] accessCode, BootloaderPage page)
            : base(terminalDevice)
        {
            // A null page is rejected when the command is created, not later when the frame is
            // built.
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }
            _accessCode = accessCode;
            _page = page;
        }

        protected override Frame CreateFrame(Device terminalDevice)
        {
            return terminalDevice.GetFrameBootloaderWriteAndVerification(_accessCode, _page.Number, _page.Data);
        }
    }
}
