/*
 * Holds the '#'-prefixed command keywords of the text protocol. Frame writes one of them as the
 * first token of an outgoing line. It also matches the first token of an incoming line against
 * them to pick the command class that parses the rest.
 */
namespace AT.Communication.Protocols.AT_WMBUS_06_1
{
    public class CommandStrings
    {
        public const string Konv1Time = "#time";
        public const string Konv1SetTime = "#settime";
        public const string Konv1SetDate = "#setdate";
        public const string Konv1Date = "#date";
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
