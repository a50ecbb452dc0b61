/*
 * Holds a fixed eight-byte address made of four sub-fields and converts it to and from bytes. The
 * constructor that takes values encodes each field at once. OnDecode checks the buffer and hands
 * fixed offsets to each field. OnEncode encodes every field again and packs their Data into a new
 * array. The byte layout is: 0-3 serial number, 4-5 manufacturer code, 6 version, 7 type.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields;
using AT.Communication.Protocols.EncodedData;
namespace AT.Communication.Protocols.APT_WMBUS_NA_1
{
    public class Address : EncodedDataBase
    {
        #region Public Fields

        public SerialNumber SerialNumber { get; } = new SerialNumber();

        public ManufacturerCode ManufacturerCode { get; } = new ManufacturerCode();

        public Fields.Version Version { get; } = new Fields.Version();

        public Fields.Type Type { get; } = new Fields.Type();

        #endregion Public Fields

        #region Public Constructors

        public Address(uint serialNumber, string manufacturerCode, byte version, byte type)
        {
            SerialNumber.Encode(serialNumber);
            ManufacturerCode.Encode(manufacturerCode);
            Version.Encode(version);
            Type.Encode(type);
        }

        /// <summary>
        /// Leaves every field at its initial instance, to be filled later by OnDecode.
        /// </summary>
        public Address()
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public int EncodedDataLength => 8;

        #endregion Public Properties

        #region Protected Methods

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            // Longer buffers are accepted, and any bytes past index 7 are ignored.
            if (encodedData.Length < EncodedDataLength)
            {
                throw new ArgumentOutOfRangeException(nameof(encodedData));
            }

            SerialNumber.Decode(encodedData, 0);
            ManufacturerCode.Decode(encodedData, 4);
            Version.Decode(encodedData, 6);
            Type.Decode(encodedData, 7);
        }

        protected override byte[] OnEncode()
        {
            // Each field is encoded again before its Data is copied, so the output reflects the
            // fields' current state.
            SerialNumber.Encode();
            ManufacturerCode.Encode();
            Version.Encode();
            Type.Encode();

            var encodedData = new byte[EncodedDataLength];

            Array.Copy(SerialNumber.Data, 0, encodedData, 0, 4);
            Array.Copy(ManufacturerCode.Data, 0, encodedData, 4, 2);
            encodedData[6] = Version.Data[0];
            encodedData[7] = Type.Data[0];

            return encodedData;
        }

        #endregion Protected Methods
    }
}
