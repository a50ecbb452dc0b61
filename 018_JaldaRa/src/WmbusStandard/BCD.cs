/*
 * Reads packed BCD numbers stored least significant byte first, turning each byte into two decimal
 * digits, high nibble then low; the two methods differ only in result width.
 */
namespace WmbusStandard
{
    class BCD
    {
        public static uint GetUInt32(byte[] data, int startIndex, int lenght)
        {
            uint result = 0;

            // Walks from the last byte of the range back to startIndex; e.g. bytes 78 56 34 12
            // (hex) at startIndex 0 with length 4 give 12345678.
            int endIndex = startIndex + lenght - 1;


            // A range running past the end of data yields 0 instead of throwing.
            if (data.Length <= endIndex)
                return result;

            for (int i = 0; i < lenght; i++)
            {
                byte xx = data[endIndex];
                int x = xx & 0x0F;
                int y = (xx & 0xF0) >> 4;
                result = result * 10;
                result = result + (uint)y;
                result = result * 10;
                result = result + (uint)x;

                endIndex--;
            }

            return result;
        }

        public static ulong GetUInt64(byte[] data, int startIndex, int lenght)
        {
            ulong result = 0;

            int endIndex = startIndex + lenght - 1;


            if (data.Length <= endIndex)
                return result;

            for (int i = 0; i < lenght; i++)
            {
                byte xx = data[endIndex];
                int x = xx & 0x0F;
                int y = (xx & 0xF0) >> 4;
                result = result * 10;
                result = result + (uint)y;
                result = result * 10;
                result = result + (uint)x;

                endIndex--;
            }

            return result;
        }
    }
}
