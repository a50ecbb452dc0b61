/*
 * Parses a 0xB6 retransmitter header. Byte 0 is the CI, byte 1 is RdLength, bytes 2 to 4 pack
 * Seconds and Ttl, byte 5 is VBat and the M field starts at byte 6. Four-byte entries begin at
 * byte 8, one per retransmitter. The constructor decodes at once through the base Decode, so
 * errors end up in Exception instead of being thrown.
 */
using AT.Communication.Protocols.Wmbus.Data;
using Apt.Utils.Conversion;
using System;
using System.Collections.Generic;

namespace AT.Communication.Devices.Wmbus.Retransmitters.Data.Header.HeaderB6
{
    /// <summary>
    /// Manufacturer data header
    /// </summary>
    public class HeaderB6 : RetransmitterHeaderBase
    {
        #region Properties

        public override byte RdLength { get; set; }

        public uint Seconds { get; set; }

        public byte Ttl { get; set; }

        public byte VBat { get; set; }

        public string OmField { get; set; }

        public CiFieldTypes OciField { get; set; }

        #endregion

        #region Contructors

        /// <summary>
        /// Parse failures do not escape the constructor; check HasError.
        /// </summary>
        public HeaderB6(byte[] data)
        {
            Decode(data);
        }

        #endregion

        #region Methods

        public override CiFieldTypes CiField
        {
            get
            {
                return CiFieldTypes.ManufacturerSpecyfic_0xB6;
            }
        }

        /// <summary>
        /// Splits the block into 4-byte records: a 2-byte RaField, a signed RSSI byte and a raw AFC
        /// byte. Example: 8 bytes give two DataB6 entries. Fewer than 4 bytes throws "Data
        /// invalid".
        /// </summary>
        private List<IRetransmitterData> GetRetransmitersData(byte[] data)
        {
            if (data == null)
                throw new ArgumentException("data");

            var repeaters = data.Length / 4;
            if (repeaters < 1)
                throw new Exception("Data invalid");

            var list = new List<IRetransmitterData>();

            for (int i = 0; i < data.Length; i += 4)
            {
                var raField = BitConverterExtension.ToUInt16(data, i, true);
                var rssi = (sbyte)data[i + 2];
                var afc = data[i + 3];

                list.Add(new DataB6(raField, rssi, afc));
            }

            if (list.Count != repeaters)
                throw new Exception("Something went wrong");

            return list;
        }

        protected override List<IRetransmitterData> OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");

            if (encodedData[0] != (byte)CiField)
                throw new Exception("CiField is incorrect");

            RdLength = encodedData[1];

            // The entry block is RdLength minus the 6 fixed bytes. Example: RdLength 10 gives 4
            // bytes (one entry) at bytes 8 to 11, which is also where the 2 + RdLength byte header
            // ends.
            var dataLength = RdLength - 6;
            var s1 = encodedData[2];
            var s2 = encodedData[3];
            var s3 = encodedData[4];
            
            // Seconds takes the top 20 bits and Ttl the low 4 bits. Example: 0x01, 0x23, 0x45 give
            // Seconds 0x1000 | 0x230 | 0x4 = 0x1234 and Ttl 5.
            Seconds = (uint)s1 << 12 | (uint)s2 << 4 | (uint)s3 >> 4;
            Ttl = (byte)(s3 & 0x0f);

            VBat = encodedData[5];

            OmField = MField.Decode(encodedData, 6);
            // Read at index RdLength + 4, so RdLength 10 reads byte 14.
            OciField = (CiFieldTypes)encodedData[RdLength + 4];

            var retransmittersData = encodedData.GetSubArray(8, dataLength);

            return GetRetransmitersData(retransmittersData);
        }

        /// <summary>
        /// Always throws; the base Encode catches this and stores it in Exception.
        /// </summary>
        protected override byte[] OnEncode()
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
