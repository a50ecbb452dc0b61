/*
 * Decodes the AFC offset the device reports. The payload must hold at least two bytes, and its
 * first two are read as a signed 16-bit value and stored in Afc as read, without the AfcCalculator
 * scaling the other answers apply.
 */
using System;
using AT.Checksum;
using Apt.Utils.Checksum;
using Apt.Utils.Conversion;
using Apt.Utils;

namespace AT.Communication.Protocols.BT1.Commands.Answers
{
    public class PsionCmdGetAfcOffset : CommandDataResponse
    {
        public PsionCmdGetAfcOffset(byte[] dataRecived) {
            Decode(dataRecived);
        }

        public decimal Afc { get; internal set; }

        public override CommandCode Code { get { return CommandCode.PsionCmdGetAfcOffset; } }
        protected override void OnDecode(byte[] encodedData) {
            if(encodedData == null || encodedData.Length < 2) {
                throw new Exception("Invalid size");
            }

            Afc = encodedData.ToInt16(0, true);
        }
    }
}
