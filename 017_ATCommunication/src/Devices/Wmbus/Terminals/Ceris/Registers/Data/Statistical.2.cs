/*
 * Plain data holder of byte, 16-bit and 32-bit counters plus several dates, all settable. Only the
 * four DataO dates convert on assignment, through DateTimeExtension.ToLocalTime from
 * Apt.Utils.Conversion; everything else is stored exactly as set.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Data
{
    public class Statistical
    {
        public byte Ac { get; set; }
        public byte Aths { get; set; }
        public ushort Ths { get; set; }
        public ushort ThsPom { get; set; }
        public ushort Trs { get; set; }
        /// <summary>
        /// RIntegralPart is 32-bit and RFractionPart is 16-bit. The class keeps them as separate
        /// properties and never combines them.
        /// </summary>
        public UInt32 RIntegralPart { get; set; }
        public ushort Tl { get; set; }
        public ushort Path { get; set; }
        public ushort RFractionPart { get; set; }
        public ushort AtRs { get; set; }
        public ushort kc { get; set; }
        public ushort kq { get; set; }
        public byte n { get; set; }
        public byte rm { get; set; }
        public uint LTHS28B { get; set; }
        public uint LTHS33B { get; set; }
        public uint LTHS38B { get; set; }
        public uint LTHS50B { get; set; }
        public uint R28B { get; set; }
        public uint R33B { get; set; }
        public uint R38B { get; set; }
        public uint R50B { get; set; }
        public UInt32 LWB { get; set; }
        public UInt32 RWB { get; set; }
        /// <summary>
        /// Stored exactly as assigned, with no ToLocalTime conversion, unlike DataO1 to DataO4.
        /// </summary>
        public DateTime dataTHS8B { get; set; }
        public UInt32 CzasTHS8B { get; set; }
        public UInt32 LTHS28M { get; set; }
        public UInt32 LTHS33M { get; set; }
        public UInt32 LTHS38M { get; set; }
        public UInt32 LTHS50M { get; set; }
        public UInt32 R28M { get; set; }
        public UInt32 R33M { get; set; }
        public UInt32 R38M { get; set; }
        public UInt32 R50M { get; set; }
        public UInt32 RHOkres1 { get; set; }
        public UInt32 RHOkres2 { get; set; }
        public UInt32 RHOkres3 { get; set; }
        public UInt32 RHOkres4 { get; set; }
        public UInt16 TLHOkres1 { get; set; }
        public UInt16 TLHOkres2 { get; set; }
        public UInt16 TLHOkres3 { get; set; }
        public UInt16 TLHOkres4 { get; set; }
        public UInt16 THSHOkres1 { get; set; }
        public UInt16 THSHOkres2 { get; set; }
        public UInt16 THSHOkres3 { get; set; }
        public UInt16 THSHOkres4 { get; set; }

        /// <summary>
        /// Backing fields for DataO1 to DataO4. Once a setter has run, they hold the converted
        /// value rather than the raw one passed in.
        /// </summary>
        private DateTime _dataO1;
        private DateTime _dataO2;
        private DateTime _dataO3;
        private DateTime _dataO4;

        /// <summary>
        /// The getter returns the ToLocalTime result, so reading the value back may differ from
        /// what was assigned. The same applies to DataO2, DataO3 and DataO4.
        /// </summary>
        public DateTime DataO1
        {
            get => _dataO1;
            set => _dataO1 = DateTimeExtension.ToLocalTime(value);
        }

        public DateTime DataO2
        {
            get => _dataO2;
            set => _dataO2 = DateTimeExtension.ToLocalTime(value);
        }

        public DateTime DataO3
        {
            get => _dataO3;
            set => _dataO3 = DateTimeExtension.ToLocalTime(value);
        }

        public DateTime DataO4
        {
            get => _dataO4;
            set => _dataO4 = DateTimeExtension.ToLocalTime(value);
        }
    }
}
