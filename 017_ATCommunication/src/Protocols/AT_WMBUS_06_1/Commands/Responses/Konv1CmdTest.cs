/*
 * Parses the test report. With at least eight tokens after splitting on line breaks and spaces,
 * token 2 sets RamTestOk and Status, and tokens 6 and 4 form the date and time.
 */
using System;
using System.Globalization;
using System.Linq;
using AT.Communication.Protocols.AT_WMBUS_06_1.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Responses
{
    public class Konv1CmdTest : CommandDataResponse
    {
        public bool RamTestOk;
        public DateTime? HubDate;

        public override string Code
        {
            get { return CommandStrings.Konv1Test; }
        }

        protected override void OnDecode(string encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }

            var lines = (encodedData.Split(new[] { '\r', '\n', ' ' })).ToList();
            lines.RemoveAll(string.IsNullOrEmpty);

            // With fewer than eight tokens nothing is assigned, so Status, RamTestOk and HubDate
            // keep their prior values.
            if (lines.Count() >= 8)
            {
                RamTestOk = lines[2] == "OK";
                Status = lines[2] == "OK" ? StatusCodes.StatusOk : StatusCodes.StatusError;
                try
                {
                    // Builds "date time" text from token 6 and then token 4. A mismatch with the
                    // pattern is swallowed, which leaves HubDate null on a new instance.
                    HubDate = DateTime.ParseExact(string.Format("{0} {1}", lines[6], lines[4]), "yyyy-MM-dd HH:mm:ss", CultureInfo.CurrentCulture, DateTimeStyles.None);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
