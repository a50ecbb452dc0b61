/*
 * Holds the command strings of the converter's text protocol, each starting with '#'. Frame
 * compares the first token of a received line with these constants to choose a request or response
 * class. Each response class returns the same literal from Code, so a change here has to be made
 * there as well.
 */
using AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Requests;
using AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Responses;
using AT.Communication.Protocols.AT_WMBUS_06_1.Data;
using AT.Communication.Protocols.Frames;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06_1
{
    public class CommandStrings
    {
        public const string Konv1Time = "#time";
        public const string Konv1SetTime = "#settime";
        public const string Konv1SetDate = "#setdate";
        public const string Konv1Date = "#date";
        /// <summary>
        /// Konv1SetPeriodTime and Konv1InfoNumber have no case in either switch in Frame.
        /// </summary>
        public const string Konv1SetPeriodTime = "#setperiodtime";
        public const string Konv1ReadEntry = "#readentry";
        public const string Konv1ClearAddresses = "#clearaddresses";
        public const string Konv1AddAddress = "#addaddress";
        public const string Konv1AddressList = "#addresslist";
        public const string Konv1Test = "#test";
        public const string Konv1CountAddress = "#countaddresses";
        public const string Konv1ClearRam = "#clearram";
        public const string Konv1InfoNumber = "#infonumber";
    }
}
