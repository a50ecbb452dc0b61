/*
 * Parses a retransmitter header whose first byte is the 0xB6 CI field into a list of
 * per-retransmitter records. OnDecode reads fixed header fields from the first bytes into
 * properties of the HeaderB6 instance. It then slices the record area from offset 8 and hands it
 * to GetRetransmitersData, which turns each four-byte group into a DataB6. Encoding is not
 * supported.
 */
using System;
using System.Collections.Generic;
using AT.Conversion;
using AT.Utils;
using AT.Communication.Protocols.Wmbus.Data;

namespace AT.Communication.Devices.Wmbus.Retransmitters.Data.Header.HeaderB6
{
    /// <summary>
    /// One retransmitter entry: RA field, signed RSSI and an AFC value already converted to
    /// decimal.
    /// </summary>
    public class DataB6 : IRetransmitterData
    {
        public sbyte? Rssi { get; set; }
        public decimal? Afc { get; set; }
        public ushort RaField { get; set; }

        public DataB6(ushort raField, sbyte? rssi, byte? afc)
        {
            RaField = raField;
            Rssi = rssi;
            // Example: raw AFC 138 gives (138 - 128) * 0.29 = 2.90; raw 128 gives 0; raw 0 gives
            // -37.12. A null raw value stays null.
            Afc = afc != null ? (afc - 128) * (decimal)0.29m : null;
           
        }
    }

    public class HeaderB6 : RetransmitterHeaderBase
    {

        public override byte RdLength { get; set; }
        public uint Seconds { get; set; }
        public byte Ttl { get; set; }
        public byte VBat { get; set; }
        public string OmField { get; set; }
        public CiFieldTypes OciField { get; set; }

        public HeaderB6(byte[] data)
        {
            Decode(data);
        }

        public override CiFieldTypes CiField
        {
            get { return CiFieldTypes.ManufacturerSpecyfic_0xB6; }
        }

        private List<IRetransmitterData> GetRetransmitersData(byte[] data)
        {
            if (data == null)
                throw new ArgumentException("data");

            // Each record is four bytes, so divCount is the number of whole records; fewer than
            // four bytes means no record and throws.
            var divCount = data.Length / 4;

            if (divCount < 1)
                throw new Exception("Data invalid");

            var datas = new List<IRetransmitterData>();

            for (var i = 0; i < data.Length; i = i + 4)
            {
                // Record layout: bytes 0-1 are the RA field, byte 2 is RSSI and byte 3 is AFC.
                var raField = BitConverterExtension.ToUInt16(data, i, true);
                // unchecked reinterprets the byte as signed, so 0xC8 becomes -56.
                var rssi = unchecked((sbyte)data[i +2]);
                var afc = (byte?)data[i + 3];

                datas.Add(new DataB6(raField, rssi, afc));
            }

            // Guards that one record was produced per whole four-byte group.
            if (datas.Count != divCount)
                throw new Exception("Something went wrong");

            return datas;
        }

        protected override List<IRetransmitterData> OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");

            // The first byte must equal this header's CI field, 0xB6.
            if (encodedData[0] != (byte)CiField)
                throw new Exception("CiField is incorrect");

            RdLength = encodedData[1];

            // Example: RdLength 14 gives len 8, read from offset 8, which GetRetransmitersData
            // splits into two records.
            var len = RdLength - 6;

            byte fff = encodedData[2];
            byte ffs = encodedData[3];

            var sssf = encodedData[4];

            // Bytes 2-4 hold a 20-bit seconds count and a 4-bit TTL. Example: 0x01, 0x02, 0x35
            // give Seconds = 4096 + 32 + 3 = 4131 and Ttl = 0x35 & 0x0F = 5.
            Seconds = ((uint)fff << 12) | ((uint)ffs << 4) | (uint)(sssf >> 4);

            Ttl = (byte)(sssf & 0x0F);
            VBat = encodedData[5];

            OmField = MField.Decode(encodedData, 6);
            // Read at RdLength + 4, e.g. offset 18 when RdLength is 14.
            OciField = (CiFieldTypes)encodedData[RdLength + 4];

            var raData = ArrayExtension.GetSubArray(encodedData, 8, len);

            return GetRetransmitersData(raData);
        }

        protected override byte[] OnEncode()
        {
            throw new NotSupportedException();
        }
    }
}
