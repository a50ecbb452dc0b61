/*
 * Reads the given register numbers over NFC: each send asks the device for a new read frame built
 * from the stored list, and SendNfcFrameCommand handles the reply.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1_Nfc.NfcProcedures.Commands
{
    using System.Collections.Generic;
    using AT.Communication.Procedures.Bases.Commands;
    using AT.Communication.Protocols.AptN169Ut1NfcV;

    internal class SndReadReagistersCommand : SendNfcFrameCommand
    {
        /// <summary>
        /// Consulted each time CreateFrame runs, so it determines which registers the next frame
        /// requests.
        /// </summary>
        public IEnumerable<byte> NumbersOfRegistersToRead { get; set; }

        public SndReadReagistersCommand(Device terminalDevice, IEnumerable<byte> numbersOfRegistersToRead)
            : base(terminalDevice, true)
        {
            this.NumbersOfRegistersToRead = numbersOfRegistersToRead;
        }

        protected override NfcVFrame CreateFrame(Device terminalDevice)
        {
            return terminalDevice.GetNfcFrameReadCommand(this.NumbersOfRegistersToRead);
        }
    }
}
