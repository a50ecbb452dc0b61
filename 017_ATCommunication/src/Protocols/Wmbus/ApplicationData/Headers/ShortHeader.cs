/*
 * Reads and writes a four-byte application header at a given offset: access number, status, then a
 * two-byte configuration word kept as one 16-bit value.
 */
using AT.Communication.Protocols.Wmbus.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Wmbus.ApplicationData.Headers
{
    public class ShortHeader : HeaderBase, IApplicationDataHeader
    {
        internal ConfigurationField Configuration;

        public override int Lenght => 4;

        public byte AccessNumber { get; set; }

        public byte Status { get; set; }

        public ConfigurationField ConfigurationField => Configuration;

        protected override void OnDecode(int index, byte[] encodedDataSource)
        {
            AccessNumber = encodedDataSource[index];

            Status = encodedDataSource[index + 1];

            // Encoding passes the same true flag to BitConverterExtension, so both directions read
            // and write the two bytes at index + 2 in one byte order.
            Configuration.ConfWord = BitConverterExtension.ToUInt16(encodedDataSource, index + 2, true);
        }

        protected override void OnEncode(int index, byte[] encodedDataDestination)
        {
            // AccessNumber
            encodedDataDestination[index] = AccessNumber;

            // Status
            encodedDataDestination[index + 1] = Status;

            // ConfigurationField field
            BitConverterExtension.GetBytes(Configuration.ConfWord, true, encodedDataDestination, index + 2);
        }
    }
}
