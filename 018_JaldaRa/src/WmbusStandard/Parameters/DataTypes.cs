using System;

namespace WmbusStandard.Parameters
{
    class DataTypes
    {

        //unsigned __int16	date						:5;	// BITS0...4
        //	unsigned __int16						:1;	// BIT5
        //	unsigned __int16	hour						:5;	// BITS8..12
        //	unsigned __int16						:3;	// BITS13..15
        //	unsigned __int8	min							:6;	// BITS16..21
        //	unsigned __int8						:1;	// BIT22
        //	unsigned __int8	day							:4;	// BITS24..27
        //	unsigned __int8						:1;	// BIT28
        //	unsigned __int8	year10						:3;	// BITS29..31
        //	unsigned __int8	month						:4;	// BITS32..35
        //	unsigned __int8						:3;	// BITS36..38
        //	unsigned __int8	year					    :1;	// BIT39

        public static DateTime? TypeF(byte[] data)
        {
            // Type F: low 3 year bits come from byte 2, high 4 from byte 3's top nibble. Bits 5–6
            // of byte 1 pick the century: 1900 + 100*n. Byte 3 = 0x35 gives month 5 and year bits
            // 0x30>>1 = 24.
            try
            {
                int min = data[0] & 0x3F;
                int hour = data[1] & 0x1F;
                int day = data[2] & 0x1F;
                int month = (data[3] & 0x0F);
                int year = ((data[2] & 0xE0) >> 5) | ((data[3] & 0xF0) >> 1);
                int year_x = ((data[1] & 0x60) >> 5);
                year = 1900 + 100 * year_x + year;
                return new DateTime(year, month, day, hour, min, 0);
            }
            catch (Exception)
            {
                return null;
            }
        }

        //unsigned __int8	day							:5;	// BITS0...4
        //	unsigned __int8						:3;	// BITS5..7
        //	unsigned __int8	month						:4;	// BITS8..11
        //	unsigned __int8						:1;	// BIT12
        //	unsigned __int8	year20						:3;	// BITS13..15
        //	unsigned __int8	year					    :4;	// BITS16..19
        //	unsigned __int8						:1;	// BIT20
        //	unsigned __int8	year10						:3;	// BITS21..23

        public static DateTime? TypeG(byte[] data)
        {
            // Type G: two bytes; the year is 0–127 added to 2000. Example: 8F 35 gives day 15,
            // month 5 and year 24|4 = 28. An invalid day or month returns null.
            try
            {
                int day = data[0] & 0x1F; ;
                int month = data[1] & 0x0F;
                int year = ((data[1] & 0xF0) >> 1) | ((data[0] & 0xE0) >> 5);
                return new DateTime(2000 + year, month, day);
            }
            catch (Exception)
            {
                return null;
            }
        }

        //BITS0...5	second	 
        //	unsigned __int8						:2;	// BITS6..7
        //	unsigned __int8	minute						:6;	// BITS8..13
        //	unsigned __int8						:2;	// BITS14..15	
        //	unsigned __int8 hour						:5;	// BITS16..20	
        //	unsigned __int8						:3;	// BITS21..23	
        //	unsigned __int8	day							:5;	// BITS24..28	
        //	unsigned __int8						:3;	// BITS29..31	
        //	unsigned __int8	month						:4;	// BITS32..35	
        //	unsigned __int8						:3;	// BITS36..38	
        //	unsigned __int8	year10						:3;	// BITS39..41	
        //	unsigned __int8						:1;	// BIT42	
        //	unsigned __int8	year					    :4;	// BITS43..46	
        //	unsigned __int8						:1;	// BIT47

        public static DateTime? TypeI(byte[] data)
        {
            try
            {
                int second = data[0] & 0x3F;
                int min = data[1] & 0x3F;
                int hour = data[2] & 0x1F;
                int day = data[3] & 0x1F;
                int month = (data[4] & 0x0F);
                int year = ((data[3] & 0xE0) >> 5) | ((data[4] & 0xF0) >> 1);
                year = 2000 + year;
                return new DateTime(year, month, day, hour, min, second);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
