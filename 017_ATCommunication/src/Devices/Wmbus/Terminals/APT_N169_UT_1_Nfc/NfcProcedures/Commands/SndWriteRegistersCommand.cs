/*
 * Writes the given register numbers over NFC: each send asks the device for a new write frame
 * built from the stored list, and SendNfcFrameCommand handles the reply.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1_Nfc.NfcProcedures.Commands
{
    using System.Collections.Generic;
    using AT.Communication.Protocols.AptN169Ut1NfcV;

    internal class SndWriteRegistersCommand : SendNfcFrameCommand
    {
        /// <summary>
        /// Consulted each time CreateFrame runs, so it determines which registers the next frame
        /// writes.
        /// </summary>
        public IEnumerable<byte> NumbersOfRegistersToWrite { get; set; }

        public SndWriteRegistersCommand(Device terminalDevice, IEnumerable<byte> numbersOfRegistersToWrite)
            : base(terminalDevice, true)
        {
            this.NumbersOfRegistersToWrite = numbersOfRegistersToWrite;
        }

        protected override NfcVFrame CreateFrame(Device terminalDevice)
        {
            return terminalDevice.GetNfcFrameWriteCommand(this.NumbersOfRegistersToWrite);
        }
    }
}
