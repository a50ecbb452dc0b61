/*
 * Reads and writes a 12-byte application header at a given offset of a byte array: four
 * identification bytes, a two-byte manufacturer code, version, meter type, access number, status
 * and a two-byte configuration signature. OnDecode and OnEncode use the same offset for every
 * field.
 */
using System;
using AT.Communication.Protocols.Wmbus.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Wmbus.ApplicationData.Headers
{
    public class LongHeader : HeaderBase, IApplicationDataHeader
    {
        internal ConfigurationField Configuration;

        /// <summary>
        /// Matches the offsets used below: the last field ends at index + 11.
        /// </summary>
        public override int Lenght => 12;

        public byte[] IdentyficationNumber { get; set; }

        public string Manufacturer { get; set; }

        public byte Sw { get; set; }

        public MeterTypes MeterType { get; set; }

        public byte AccessNumber { get; set; }

        public byte Status { get; set; }

        public ConfigurationField ConfigurationField => Configuration;

        protected override void OnDecode(int index, byte[] encodedDataSource)
		{
			IdentyficationNumber = new byte[4];
			Array.Copy(encodedDataSource, index, IdentyficationNumber, 0, IdentyficationNumber.Length);

			// The manufacturer code fills index + 4 and index + 5, and the version byte follows at
			// index + 6.
			Manufacturer = MField.Decode(encodedDataSource, index + 4);

			Sw = encodedDataSource[index + 6];

			MeterType = (MeterTypes)encodedDataSource[index + 7];

			AccessNumber = encodedDataSource[index + 8];

			Status = encodedDataSource[index + 9];

			// Each decode stores a fresh two-byte array and fills only the signature part of the
			// configuration. OnEncode copies this array back to index + 10, so it must be set
			// before encoding.
			Configuration.Signature = new byte[2];
			Array.Copy(encodedDataSource, index + 10, Configuration.Signature, 0, Configuration.Signature.Length);
		}
        /// <param name="index">index in encodedDataDestination where header should be encoded</param>
        protected override void OnEncode(int index, byte[] encodedDataDestination)
        {
            // IdentyficationNumber
            Array.Copy(IdentyficationNumber, 0, encodedDataDestination, index, IdentyficationNumber.Length);

            // Manufacturer M-Field
            MField.GetBytes(Manufacturer).CopyTo(encodedDataDestination, index + 4);

            // Version
            encodedDataDestination[index + 6] = Sw;

            // Media
            encodedDataDestination[index + 7] = (byte) MeterType;

            // AccessNumber
            encodedDataDestination[index + 8] = AccessNumber;

            // Status
            encodedDataDestination[index + 9] = Status;

            // ConfigurationField field

            Configuration.Signature.CopyTo(encodedDataDestination, index + 10);
        }
    }
}
