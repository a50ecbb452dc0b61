/*
 * Holds three numbered series of 24 values each as plain settable properties with no logic.
 * RHM1–RHM24 are 32-bit unsigned numbers, while TLHM1–TLHM24 and THSHM1–THSHM24 are 16-bit
 * unsigned numbers. The class does no conversion or checking. An entry that was never assigned
 * reads as zero, which cannot be told apart from a stored zero.
 */
using AT.Communication.Registers;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Data
{
    public class History
    {

        /// <summary>
        /// RHM entries are UInt32, twice as wide as the TLHM and THSHM entries, so only this series
        /// can hold values above 65535.
        /// </summary>
        public UInt32 RHM1 { get; set; }
        public UInt32 RHM2 { get; set; }
        public UInt32 RHM3 { get; set; }
        public UInt32 RHM4 { get; set; }
        public UInt32 RHM5 { get; set; }
        public UInt32 RHM6 { get; set; }
        public UInt32 RHM7 { get; set; }
        public UInt32 RHM8 { get; set; }
        public UInt32 RHM9 { get; set; }
        public UInt32 RHM10 { get; set; }
        public UInt32 RHM11 { get; set; }
        public UInt32 RHM12 { get; set; }
        public ushort TLHM1 { get; set; }
        public ushort TLHM2 { get; set; }
        public ushort TLHM3 { get; set; }
        public ushort TLHM4 { get; set; }
        public ushort TLHM5 { get; set; }
        public ushort TLHM6 { get; set; }
        public ushort TLHM7 { get; set; }
        public ushort TLHM8 { get; set; }
        public ushort TLHM9 { get; set; }
        public ushort TLHM10 { get; set; }
        public ushort TLHM11 { get; set; }
        public ushort TLHM12 { get; set; }
        public ushort THSHM1 { get; set; }
        public ushort THSHM2 { get; set; }
        public ushort THSHM3 { get; set; }
        public ushort THSHM4 { get; set; }
        public ushort THSHM5 { get; set; }
        public ushort THSHM6 { get; set; }
        public ushort THSHM7 { get; set; }
        public ushort THSHM8 { get; set; }
        public ushort THSHM9 { get; set; }
        public ushort THSHM10 { get; set; }
        public ushort THSHM11 { get; set; }
        public ushort THSHM12 { get; set; }
        /// <summary>
        /// Entries 13 to 24 come after the first twelve entries of all three series, in the same
        /// series order. Each series is therefore split between two blocks, and code that walks a
        /// series by number must cover both blocks.
        /// </summary>
        public UInt32 RHM13 { get; set; }
        public UInt32 RHM14 { get; set; }
        public UInt32 RHM15 { get; set; }
        public UInt32 RHM16 { get; set; }
        public UInt32 RHM17 { get; set; }
        public UInt32 RHM18 { get; set; }
        public UInt32 RHM19 { get; set; }
        public UInt32 RHM20 { get; set; }
        public UInt32 RHM21 { get; set; }
        public UInt32 RHM22 { get; set; }
        public UInt32 RHM23 { get; set; }
        public UInt32 RHM24 { get; set; }
        public ushort TLHM13 { get; set; }
        public ushort TLHM14 { get; set; }
        public ushort TLHM15 { get; set; }
        public ushort TLHM16 { get; set; }
        public ushort TLHM17 { get; set; }
        public ushort TLHM18 { get; set; }
        public ushort TLHM19 { get; set; }
        public ushort TLHM20 { get; set; }
        public ushort TLHM21 { get; set; }
        public ushort TLHM22 { get; set; }
        public ushort TLHM23 { get; set; }
        public ushort TLHM24 { get; set; }
        /// <summary>
        /// Last block. With it, each series has 24 entries numbered from 1, with no entry 0.
        /// </summary>
        public ushort THSHM13 { get; set; }
        public ushort THSHM14 { get; set; }
        public ushort THSHM15 { get; set; }
        public ushort THSHM16 { get; set; }
        public ushort THSHM17 { get; set; }
        public ushort THSHM18 { get; set; }
        public ushort THSHM19 { get; set; }
        public ushort THSHM20 { get; set; }
        public ushort THSHM21 { get; set; }
        public ushort THSHM22 { get; set; }
        public ushort THSHM23 { get; set; }
        public ushort THSHM24 { get; set; }

    }


}
