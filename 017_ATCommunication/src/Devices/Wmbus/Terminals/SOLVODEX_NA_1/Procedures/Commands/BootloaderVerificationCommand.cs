/*
 * Keeps an access code and one bootloader page. When SendFrameCommand runs it, the command has the
 * device build a verification frame from the page number and data, and the base class handles the
 * answer.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Commands.Bases;
using AT.Communication.Protocols.Wmbus;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Commands
{
    /// <summary>
    /// Has the device verify one bootloader page without writing it.
    /// </summary>
    internal class BootloaderVerificationCommand : SendFrameCommand
    {
        private readonly byte[] _accessCode;
        private readonly BootloaderPage _page;

        public BootloaderVerificationCommand(Device terminalDevice, byte[] accessCode, BootloaderPage page)
            : base(terminalDevice)
        {
            // A page is required because its number and data are read when the frame is built. The
            // access code is passed on as given.
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }
            _accessCode = accessCode;
            _page = page;
        }

        protected override Frame CreateFrame(Device terminalDevice)
        {
            return terminalDevice.GetFrameBootloaderVerification(_accessCode, _page.Number, _page.Data);
        }
    }
}
