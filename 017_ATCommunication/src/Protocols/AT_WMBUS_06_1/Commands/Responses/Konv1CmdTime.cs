/*
 * Reads a time of day from the reply by splitting it on colons, and writes it back as HH:mm:ss
 * when encoded.
 */
using System;
using AT.Communication.Protocols.AT_WMBUS_06_1.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Responses
{
    public class Konv1CmdTime : CommandDataResponse
    {
        public DateTime HubTime { get; private set; }

        public override string Code
        {
            get { return CommandStrings.Konv1Time; }
        }

        protected override void OnDecode(string encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }

            // Fewer than three parts throws, and extra parts are ignored. "12:30:05\r" still
            // parses because int.Parse accepts the trailing whitespace.
            var tmp = encodedData.Split(new[] { ':' });
            if (tmp.Length < 3)
            {
                throw new ArgumentOutOfRangeException("encodedData");
            }

            // Non-numeric parts and an out-of-range hour, minute or second are swallowed, leaving
            // HubTime unchanged. The date part is fixed at year 1, month 1, day 1.
            try
            {
                var h = int.Parse(tmp[0]);
                var m = int.Parse(tmp[1]);
                var s = int.Parse(tmp[2]);
                HubTime = new DateTime(1, 1, 1, h, m, s);
            }
            catch
            {
            }
        }

        protected override string OnStringEncode()
        {
            return HubTime.ToString("HH:mm:ss");
        }
    }
}
