/*
 * Decodes the name answer. The first byte is a length prefix that must equal the count of bytes
 * after it; those bytes become Name as ASCII, and Data keeps the whole payload.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.BT1.Commands.Answers
{
    public class PsionCmdGetBtname : CommandDataResponse
    {
        public PsionCmdGetBtname(byte[] dataRecived) {
            Decode(dataRecived);
        }


        public override CommandCode Code { get { return CommandCode.PsionCmdGetBtname; } }

        public byte[] Data { get; private set; }
        public string Name { get; private set; }

        protected override void OnDecode(byte[] encodedData) {
            // Example: {3, 'A', 'B', 'C'} passes because 3 == 4 − 1, while an empty array or {5,
            // 'A'} throws.
            if(encodedData == null || encodedData.Length < 1 || encodedData[0] != encodedData.Length - 1) {
                throw new Exception("Invalid size");
            }

            Data = encodedData;

            Name = encodedData.ToAsciiString(1, encodedData.Length - 1);
        }
    }
}
