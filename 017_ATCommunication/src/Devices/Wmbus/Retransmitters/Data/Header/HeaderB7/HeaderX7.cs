/*
 * Declares the 0xB7 retransmitter header and its record type. DataB7 inherits DataB6 unchanged,
 * including its AFC conversion. HeaderB7 reports CI field 0xB7 and stores RdLength. Its decode and
 * encode hooks both throw NotSupportedException, so it yields no records.
 */
using System;
using System.Collections.Generic;
using AT.Conversion;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Frames.Apl;
using AT.Communication.Devices.Wmbus.Retransmitters.Data.Header.HeaderB6;

namespace AT.Communication.Devices.Wmbus.Retransmitters.Data.Header.HeaderB7
{
    public class DataB7: DataB6
    {
        public DataB7(ushort raField, sbyte? rssi, byte? afc) : base(raField, rssi, afc) { }
    }

    public class HeaderB7 : RetransmitterHeaderBase
    {
        public override CiFieldTypes CiField
        {
            get { return CiFieldTypes.ManufacturerSpecyfic_0xB7; }
        }

        public override byte RdLength
        {
            get;
            set;
        }

        public HeaderB7(byte[] data) 
        {
            Decode(data);
        }

        /// <summary>
        /// Any decode path that reaches this hook fails; no 0xB7 record layout is parsed.
        /// </summary>
        protected override List<IRetransmitterData> OnDecode(byte[] encodedData)
        {
            throw new NotSupportedException();
        }

        protected override byte[] OnEncode()
        {
            throw new NotSupportedException();
        }
    }
}
