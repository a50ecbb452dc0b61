/*
 * Converts a fixed 101-byte register to and from a Data.Statistical value, and reports register
 * number 0xA4, or 0xB4 when the register is built as spontaneous. OnDecode first reads single
 * bytes and 16- or 24-bit fields at fixed offsets. It then unpacks values that are squeezed across
 * byte boundaries: 20-bit values whose top four bits share a byte in pairs, 9- and 10-bit values
 * packed four to a run of bytes, and dates packed as a 5-bit day and a 4-bit month, plus a 7-bit
 * year counted from 2000 in GetTime. OnEncode writes the same layout into a zeroed 101-byte array.
 */
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers
{
    public class Statistical : Register<Data.Statistical>, ICanBeSpontaneous
    {
        public Statistical() 
        { }

        /// <summary>
        /// IsSpontaneous has a private setter and is set only here, so Number stays fixed for the
        /// life of the instance. The parameterless constructor leaves it false, which gives 0xA4.
        /// </summary>
        public Statistical(bool isSpontaneous)
        {
            IsSpontaneous = isSpontaneous;
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        /// <summary>
        /// The setter discards assignments, so Length is always 101. OnDecode checks against Length
        /// while OnEncode uses its own constant of 101, so both must change together.
        /// </summary>
        public override byte Length
        {
            get { return 101; }
            set { }
        }

        public override byte Number
        {
            get { return IsSpontaneous ? (byte)0xB4 : (byte)0xA4; }
        }

        public bool IsSpontaneous { get; private set; }

        protected override Data.Statistical OnDecode(byte[] rawBytes)
        {
            // Shorter input throws. Longer input is accepted, and bytes from offset 101 on are
            // ignored. A null array fails on the Length read with a NullReferenceException.
            if (rawBytes.Length < Length)
            {
                throw new ArgumentOutOfRangeException("rawBytes");
            }

            Data.Statistical result = new Data.Statistical();
            // Fixed offsets: single bytes at 0, 1, 23 and 24; 16-bit values at 2, 4, 6, 8, 13, 15,
            // 17, 19 and 21; and a 3-byte value at 10–12. All multi-byte values are read with the
            // same false flag that OnEncode writes them with.
            result.Ac = rawBytes[0];
            result.Aths = rawBytes[1];
            result.Ths = rawBytes.ToUInt16(2, false);
            result.ThsPom = rawBytes.ToUInt16(4, false);
            result.Trs = rawBytes.ToUInt16(6, false);
            result.Tl = rawBytes.ToUInt16(8, false);
            result.RIntegralPart = rawBytes.ToUInt32(10, 3, false);
            result.Path = rawBytes.ToUInt16(13, false);
            result.RFractionPart = rawBytes.ToUInt16(15, false);
            result.AtRs = rawBytes.ToUInt16(17, false);

            // temp is a single 4-byte scratch buffer reused for every packed field below. Each
            // step overwrites only the slots it needs, so the resets of temp[0] keep stray bytes
            // from an earlier field out of the next value.
            byte[] temp = new byte[4];
            result.kc = rawBytes.ToUInt16(19, false);
            result.kq = rawBytes.ToUInt16(21, false);
            result.n = rawBytes[23];
            result.rm = rawBytes[24];

            // Bytes 25–49 form five groups of five bytes, each holding two 20-bit values. Each
            // value keeps its low 16 bits in two bytes and its top four bits in a nibble of the
            // group's fifth byte: the first value uses the low nibble and the second uses the high
            // nibble. For example, OnEncode writes LTHS28B = 0x23456 as byte 25 = 0x34, byte 26 =
            // 0x56 and a low nibble of 2 in byte 29. This code gathers those three pieces in the
            // same order.
            temp[0] = 0;
            temp[1] = (byte)(rawBytes[29] & 0x0F);
            temp[2] = rawBytes[25];
            temp[3] = rawBytes[26];
            result.LTHS28B = temp.ToUInt32(0);

            temp[1] = (byte)((rawBytes[29] & 0xF0) >> 4);
            temp[2] = rawBytes[27];
            temp[3] = rawBytes[28];
            result.R28B = temp.ToUInt32(0);

            temp[1] = (byte)(rawBytes[34] & 0x0F);
            temp[2] = rawBytes[30];
            temp[3] = rawBytes[31];
            result.LTHS33B = temp.ToUInt32(0);

            temp[1] = (byte)((rawBytes[34] & 0xF0) >> 4);
            temp[2] = rawBytes[32];
            temp[3] = rawBytes[33];
            result.R33B = temp.ToUInt32(0);

            temp[1] = (byte)(rawBytes[39] & 0x0F);
            temp[2] = rawBytes[35];
            temp[3] = rawBytes[36];
            result.LTHS38B = temp.ToUInt32(0);

            temp[1] = (byte)((rawBytes[39] & 0xF0) >> 4);
            temp[2] = rawBytes[37];
            temp[3] = rawBytes[38];
            result.R38B = temp.ToUInt32(0);

            temp[1] = (byte)(rawBytes[44] & 0x0F);
            temp[2] = rawBytes[40];
            temp[3] = rawBytes[41];
            result.LTHS50B = temp.ToUInt32(0);

            temp[1] = (byte)((rawBytes[44] & 0xF0) >> 4);
            temp[2] = rawBytes[42];
            temp[3] = rawBytes[43];
            result.R50B = temp.ToUInt32(0);

            temp[1] = (byte)(rawBytes[49] & 0x0F);
            temp[2] = rawBytes[45];
            temp[3] = rawBytes[46];
            result.LWB = temp.ToUInt32(0);

            temp[1] = (byte)((rawBytes[49] & 0xF0) >> 4);
            temp[2] = rawBytes[47];
            temp[3] = rawBytes[48];
            result.RWB = temp.ToUInt32(0);

            // Day sits in the top five bits of byte 50. Month is formed from the low three bits of
            // byte 50 followed by the top bit of byte 51. Example: byte 50 = 0x7A with the top bit
            // of byte 51 set gives day 15 and month 4|1 = 5. No year bits are stored, so the year
            // is always 2000.
            temp[0] = (byte)((rawBytes[50] & 0xF8) >> 3);
            temp[1] = (byte)((rawBytes[50] & 0x07) << 1);
            temp[2] = (byte)((rawBytes[51] & 0x80) >> 7);
            temp[3] = (byte)(temp[1] | temp[2]);

            // A zero day or month means no date. An impossible value such as month 13, or 31
            // April, makes the DateTime constructor throw. Both cases yield MinValueLocal. Because
            // 2000 is a leap year, 29 February is accepted.
            if (temp[3] == 0 || temp[0] == 0)
            {
                result.dataTHS8B = DateTimeExtension.MinValueLocal;
            }
            else
            {
                try
                {
                    result.dataTHS8B = new DateTime(2000, temp[3], temp[0], 0, 0, 0, DateTimeKind.Local);
                }
                catch (ArgumentOutOfRangeException)
                {
                    result.dataTHS8B = DateTimeExtension.MinValueLocal;
                }
            }

            // The other 15 bits of bytes 51–52 form CzasTHS8B, with the low seven bits of byte 51
            // above byte 52, the same split OnEncode uses. Only temp[0] and temp[1] are read here.
            temp[0] = (byte)(rawBytes[51] & 0x7F);
            temp[1] = rawBytes[52];
            result.CzasTHS8B = temp.ToUInt16(0);

            // This reset is needed because the date and CzasTHS8B steps above wrote temp[0]. Bytes
            // 53–72 repeat the five-byte groups of bytes 25–44 with the nibbles swapped: the first
            // value of each pair takes the high nibble of the fifth byte and the second value
            // takes the low nibble.
            temp[0] = 0;
            temp[1] = (byte)((rawBytes[57] & 0xF0) >> 4);
            temp[2] = rawBytes[53];
            temp[3] = rawBytes[54];
            result.LTHS28M = temp.ToUInt32(0);

            temp[1] = (byte)(rawBytes[57] & 0x0F);
            temp[2] = rawBytes[55];
            temp[3] = rawBytes[56];
            result.R28M = temp.ToUInt32(0);

            temp[1] = (byte)((rawBytes[62] & 0xF0) >> 4);
            temp[2] = rawBytes[58];
            temp[3] = rawBytes[59];
            result.LTHS33M = temp.ToUInt32(0);

            temp[1] = (byte)(rawBytes[62] & 0x0F);
            temp[2] = rawBytes[60];
            temp[3] = rawBytes[61];
            result.R33M = temp.ToUInt32(0);

            temp[1] = (byte)((rawBytes[67] & 0xF0) >> 4);
            temp[2] = rawBytes[63];
            temp[3] = rawBytes[64];
            result.LTHS38M = temp.ToUInt32(0);

            temp[1] = (byte)(rawBytes[67] & 0x0F);
            temp[2] = rawBytes[65];
            temp[3] = rawBytes[66];
            result.R38M = temp.ToUInt32(0);

            temp[1] = (byte)((rawBytes[72] & 0xF0) >> 4);
            temp[2] = rawBytes[68];
            temp[3] = rawBytes[69];
            result.LTHS50M = temp.ToUInt32(0);

            temp[1] = (byte)(rawBytes[72] & 0x0F);
            temp[2] = rawBytes[70];
            temp[3] = rawBytes[71];
            result.R50M = temp.ToUInt32(0);

            // Bytes 73–77 hold two 20-bit values. RHOkres1 comes from bytes 73 and 74 and the high
            // nibble of byte 75, so the assembled word carries four trailing zero bits, which the
            // shift by 4 removes. RHOkres2 takes the low nibble of byte 75 as its top bits, then
            // bytes 76 and 77. Bytes 78–82 repeat this layout for RHOkres3 and RHOkres4.
            temp[0] = 0;
            temp[1] = rawBytes[73];
            temp[2] = rawBytes[74];
            temp[3] = (byte)(rawBytes[75] & 0xF0);
            result.RHOkres1 = temp.ToUInt32(0) >> 4;

            temp[1] = (byte)(rawBytes[75] & 0x0F);
            temp[2] = rawBytes[76];
            temp[3] = rawBytes[77];
            result.RHOkres2 = temp.ToUInt32(0);

            temp[0] = 0;
            temp[1] = rawBytes[78];
            temp[2] = rawBytes[79];
            temp[3] = (byte)(rawBytes[80] & 0xF0);
            result.RHOkres3 = temp.ToUInt32(0) >> 4;

            temp[1] = (byte)(rawBytes[80] & 0x0F);
            temp[2] = rawBytes[81];
            temp[3] = rawBytes[82];
            result.RHOkres4 = temp.ToUInt32(0);

            // Bytes 83–87 pack four 9-bit values back to back. Each step masks that value's bits
            // from two bytes and shifts right to drop the trailing zeros; for example, TLHOkres2
            // takes the low seven bits of byte 84 and the top two bits of byte 85, then shifts
            // right by 6. The low nibble of byte 87 is not read, and each value ranges from 0 to
            // 511.
            temp[0] = rawBytes[83];
            temp[1] = (byte)(rawBytes[84] & 0x80);
            result.TLHOkres1 = (ushort)(temp.ToUInt16(0) >> 7);

            temp[0] = (byte)(rawBytes[84] & 0x7F);
            temp[1] = (byte)(rawBytes[85] & 0xC0);
            result.TLHOkres2 = (ushort)(temp.ToUInt16(0) >> 6);

            temp[0] = (byte)(rawBytes[85] & 0x3F);
            temp[1] = (byte)(rawBytes[86] & 0xE0);
            result.TLHOkres3 = (ushort)(temp.ToUInt16(0) >> 5);

            temp[0] = (byte)(rawBytes[86] & 0x1F);
            temp[1] = (byte)(rawBytes[87] & 0xF0);
            result.TLHOkres4 = (ushort)(temp.ToUInt16(0) >> 4);

            // Bytes 88–92 pack four 10-bit values in the same way and fill all 40 bits, so each
            // value ranges from 0 to 1023. THSHOkres4 needs no shift because its bits end at the
            // last bit of byte 92.
            temp[0] = rawBytes[88];
            temp[1] = (byte)(rawBytes[89] & 0xC0);
            result.THSHOkres1 = (ushort)(temp.ToUInt16(0) >> 6);

            temp[0] = (byte)(rawBytes[89] & 0x3F);
            temp[1] = (byte)(rawBytes[90] & 0xF0);
            result.THSHOkres2 = (ushort)(temp.ToUInt16(0) >> 4);

            temp[0] = (byte)(rawBytes[90] & 0x0F);
            temp[1] = (byte)(rawBytes[91] & 0xFC);
            result.THSHOkres3 = (ushort)(temp.ToUInt16(0) >> 2);

            temp[0] = (byte)(rawBytes[91] & 0x03);
            temp[1] = rawBytes[92];
            result.THSHOkres4 = temp.ToUInt16(0);

            result.DataO1 = GetTime(rawBytes[93], rawBytes[94]);
            result.DataO2 = GetTime(rawBytes[95], rawBytes[96]);
            result.DataO3 = GetTime(rawBytes[97], rawBytes[98]);
            result.DataO4 = GetTime(rawBytes[99], rawBytes[100]);

            return result;
        }

        protected override byte[] OnEncode(Data.Statistical value)
        {
            // result starts all zero, so any byte not written below, such as the bytes of an unset
            // date, goes out as zero. Zero date bytes decode back to MinValueLocal.
            const int length = 101;
            byte[] result = new byte[length];
            result[0] = value.Ac;
            result[1] = value.Aths;
            BitConverterExtension.GetBytes(value.Ths, false, result, 2);
            BitConverterExtension.GetBytes(value.ThsPom, false, result, 4);
            BitConverterExtension.GetBytes(value.Trs, false, result, 6);
            BitConverterExtension.GetBytes(value.Tl, false, result, 8);
            BitConverterExtension.GetBytes((int)value.RIntegralPart, 3, false, result, 10);
            BitConverterExtension.GetBytes(value.Path, false, result, 13);
            BitConverterExtension.GetBytes(value.RFractionPart, false, result, 15);
            BitConverterExtension.GetBytes(value.AtRs, false, result, 17);
            BitConverterExtension.GetBytes(value.kc, false, result, 19);
            BitConverterExtension.GetBytes(value.kq, false, result, 21);
            result[23] = value.n;
            result[24] = value.rm;
            // Within each shared byte, the first write uses = and the second uses |=. Swapping
            // them would wipe the nibble that was already placed. Each value contributes only bits
            // 0–19; higher bits are dropped.
            result[29] = (byte)((value.LTHS28B >> 16) & 0x0F);
            result[25] = (byte)((value.LTHS28B >> 8) & 0xFF);
            result[26] = (byte)(value.LTHS28B & 0xFF);
            result[29] |= (byte)((value.R28B >> 12) & 0xF0);
            result[27] = (byte)((value.R28B >> 8) & 0xFF);
            result[28] = (byte)(value.R28B & 0xFF);
            result[34] = (byte)((value.LTHS33B >> 16) & 0x0F);
            result[30] = (byte)((value.LTHS33B >> 8) & 0xFF);
            result[31] = (byte)(value.LTHS33B & 0xFF);
            result[34] |= (byte)((value.R33B >> 12) & 0xF0);
            result[32] = (byte)((value.R33B >> 8) & 0xFF);
            result[33] = (byte)(value.R33B & 0xFF);
            result[39] = (byte)((value.LTHS38B >> 16) & 0x0F);
            result[35] = (byte)((value.LTHS38B >> 8) & 0xFF);
            result[36] = (byte)(value.LTHS38B & 0xFF);
            result[39] |= (byte)((value.R38B >> 12) & 0xF0);
            result[37] = (byte)((value.R38B >> 8) & 0xFF);
            result[38] = (byte)(value.R38B & 0xFF);
            result[44] = (byte)((value.LTHS50B >> 16) & 0x0F);
            result[40] = (byte)((value.LTHS50B >> 8) & 0xFF);
            result[41] = (byte)(value.LTHS50B & 0xFF);
            result[44] |= (byte)((value.R50B >> 12) & 0xF0);
            result[42] = (byte)((value.R50B >> 8) & 0xFF);
            result[43] = (byte)(value.R50B & 0xFF);
            result[49] = (byte)((value.LWB >> 16) & 0x0F);
            result[45] = (byte)((value.LWB >> 8) & 0xFF);
            result[46] = (byte)(value.LWB & 0xFF);
            result[49] |= (byte)((value.RWB >> 12) & 0xF0);
            result[47] = (byte)((value.RWB >> 8) & 0xFF);
            result[48] = (byte)(value.RWB & 0xFF);
            // Only day and month are written, and the year is lost. Byte 51 is assigned here
            // before CzasTHS8B is ORed into it, so this block must stay ahead of that line.
            if (value.dataTHS8B != DateTimeExtension.MinValueLocal)
            {
                result[50] = (byte)((value.dataTHS8B.Day << 3) | ((value.dataTHS8B.Month >> 1) & 0x07));
                result[51] = (byte)(value.dataTHS8B.Month << 7);
            }
            result[51] |= (byte)((value.CzasTHS8B >> 8) & 0x7F);
            result[52] = (byte)(value.CzasTHS8B & 0xFF);
            // The M groups use shift 12 with mask 0xF0 for the first value and shift 16 with mask
            // 0x0F for the second, the reverse of the B groups, matching the nibble order that
            // OnDecode reads.
            result[57] = (byte)((value.LTHS28M >> 12) & 0xF0);
            result[53] = (byte)((value.LTHS28M >> 8) & 0xFF);
            result[54] = (byte)(value.LTHS28M & 0xFF);
            result[57] |= (byte)((value.R28M >> 16) & 0x0F);
            result[55] = (byte)((value.R28M >> 8) & 0xFF);
            result[56] = (byte)(value.R28M & 0xFF);
            result[62] = (byte)((value.LTHS33M >> 12) & 0xF0);
            result[58] = (byte)((value.LTHS33M >> 8) & 0xFF);
            result[59] = (byte)(value.LTHS33M & 0xFF);
            result[62] |= (byte)((value.R33M >> 16) & 0x0F);
            result[60] = (byte)((value.R33M >> 8) & 0xFF);
            result[61] = (byte)(value.R33M & 0xFF);
            result[67] = (byte)((value.LTHS38M >> 12) & 0xF0);
            result[63] = (byte)((value.LTHS38M >> 8) & 0xFF);
            result[64] = (byte)(value.LTHS38M & 0xFF);
            result[67] |= (byte)((value.R38M >> 16) & 0x0F);
            result[65] = (byte)((value.R38M >> 8) & 0xFF);
            result[66] = (byte)(value.R38M & 0xFF);
            result[72] = (byte)((value.LTHS50M >> 12) & 0xF0);
            result[68] = (byte)((value.LTHS50M >> 8) & 0xFF);
            result[69] = (byte)(value.LTHS50M & 0xFF);
            result[72] |= (byte)((value.R50M >> 16) & 0x0F);
            result[70] = (byte)((value.R50M >> 8) & 0xFF);
            result[71] = (byte)(value.R50M & 0xFF);
            // A byte cast keeps only the low eight bits. RHOkres1 >> 12 therefore supplies bits
            // 12–19, and RHOkres1 << 4 puts its low nibble at the top of byte 75.
            result[73] = (byte)(value.RHOkres1 >> 12);
            result[74] = (byte)(value.RHOkres1 >> 4);
            result[75] = (byte)(((value.RHOkres1 << 4) | ((value.RHOkres2 >> 16) & 0x0F)));
            result[76] = (byte)((value.RHOkres2 >> 8) & 0xFF);
            result[77] = (byte)(value.RHOkres2 & 0xFF);
            result[78] = (byte)(value.RHOkres3 >> 12);
            result[79] = (byte)(value.RHOkres3 >> 4);
            result[80] = (byte)(((value.RHOkres3 << 4) | ((value.RHOkres4 >> 16) & 0x0F)));
            result[81] = (byte)((value.RHOkres4 >> 8) & 0xFF);
            result[82] = (byte)(value.RHOkres4 & 0xFF);
            // Each byte combines the trailing bits of one packed value, shifted to the top, with
            // the leading bits of the next value, masked to the remaining width. This is the
            // inverse of the decode shifts.
            result[83] = (byte)(value.TLHOkres1 >> 1);
            result[84] = (byte)((value.TLHOkres1 << 7) | ((value.TLHOkres2 >> 2) & 0x7F));
            result[85] = (byte)((value.TLHOkres2 << 6) | ((value.TLHOkres3 >> 3) & 0x3F));
            result[86] = (byte)((value.TLHOkres3 << 5) | ((value.TLHOkres4 >> 4) & 0x1F));
            result[87] = (byte)(value.TLHOkres4 << 4);
            result[88] = (byte)(value.THSHOkres1 >> 2);
            result[89] = (byte)((value.THSHOkres1 << 6) | ((value.THSHOkres2 >> 4) & 0x3F));
            result[90] = (byte)((value.THSHOkres2 << 4) | ((value.THSHOkres3 >> 6) & 0x0F));
            result[91] = (byte)((value.THSHOkres3 << 2) | ((value.THSHOkres4 >> 8) & 0x03));
            result[92] = (byte)(value.THSHOkres4);
            // Byte 93 gets the day shifted left by 3 plus the top three month bits. Byte 94 gets
            // the lowest month bit in bit 7 and the year minus 2000 in seven bits. Only years
            // 2000–2127 keep their value; for example, 2130 reads back as 2002. The time of day is
            // not stored.
            if (value.DataO1 != DateTime.MinValue)
            {
                result[93] = (byte)((value.DataO1.Day << 3) | ((value.DataO1.Month >> 1)));
                result[94] = (byte)((value.DataO1.Month << 7) | ((value.DataO1.Year - 2000) & 0x7F));
            }
            if (value.DataO2 != DateTime.MinValue)
            {
                result[95] = (byte)((value.DataO2.Day << 3) | ((value.DataO2.Month >> 1)));
                result[96] = (byte)((value.DataO2.Month << 7) | ((value.DataO2.Year - 2000) & 0x7F));
            }
            if (value.DataO3 != DateTime.MinValue)
            {
                result[97] = (byte)((value.DataO3.Day << 3) | ((value.DataO3.Month >> 1)));
                result[98] = (byte)((value.DataO3.Month << 7) | ((value.DataO3.Year - 2000) & 0x7F));
            }
            if (value.DataO4 != DateTime.MinValue)
            {
                result[99] = (byte)((value.DataO4.Day << 3) | ((value.DataO4.Month >> 1)));
                result[100] = (byte)((value.DataO4.Month << 7) | ((value.DataO4.Year - 2000) & 0x7F));
            }


            return result;
        }

        #region Helpers





        /// <summary>
        /// Reverses the two-byte date packing used by OnEncode. Example: first = 0x7A and second =
        /// 0x98 give day 15, month (2 &lt;&lt; 1) | 1 = 5 and year 0x18 = 24, so 15 May 2024 at
        /// midnight with Local kind.
        /// </summary>
        private static DateTime GetTime(byte first, byte second)
        {

            byte day = (byte)((first & 0xF8) >> 3);
            byte month = (byte)((first & 0x07) << 1);
            byte tmp = (byte)((second & 0x80) >> 7);
            byte month2 = (byte)(month | tmp);
            byte year = (byte)(second & 0x7F);
            // Returns MinValueLocal rather than throwing, both for a zero field and for dates the
            // constructor rejects, such as 30 February.
            if (month2 == 0 || day == 0)
            {
                return DateTimeExtension.MinValueLocal;
            }
            try
            {
                return new DateTime(year + 2000, month2, day, 0, 0, 0, DateTimeKind.Local);
            }
            catch (ArgumentOutOfRangeException)
            {
                return DateTimeExtension.MinValueLocal;
            }
        }

        #endregion
    }
}
