/*
 * Reads the address count from the reply by parsing the whole payload as one integer.
 */
using System;
using AT.Communication.Protocols.AT_WMBUS_06_1.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Responses
{
    public class Konv1CmdCountAddress : CommandDataResponse
    {
        public int AddressCount { get; private set; }

        public override string Code
        {
            get { return CommandStrings.Konv1CountAddress; }
        }

        protected override void OnDecode(string encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }
            if (encodedData.Length == 0)
            {
                throw new ArgumentOutOfRangeException("encodedData");
            }

            // int.Parse allows surrounding whitespace, so "12\r\n" gives 12. Any extra token, such
            // as a trailing word, throws FormatException.
            AddressCount = int.Parse(encodedData);
        }
    }
}
