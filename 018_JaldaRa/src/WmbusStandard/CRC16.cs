/*
 * Computes two different 16-bit checks: a table-driven MSB-first CRC over poly, complemented and
 * stored high byte first, for wM-Bus blocks, and a bitwise reflected CRC seeded with 0xFFFF that
 * CheckCRC16 and AddCRC16 use. The table, its seed and TableInitialized are static and shared; the
 * checks and AddCRC16 build the table with a zero seed on first use unless InitializeTable ran
 * before.
 */
using System;

namespace WmbusStandard
{
    public class CRC16
    {
        static ushort poly = 15717; /* polynomial to use */
        public static bool TableInitialized { get; set; }
        static ushort initialValue;//wartość początkowa, tu wyliczam wartość 
        /// <summary>
        /// table[i] holds the CRC of the single byte i with a zero start, so ComputeChecksum can
        /// process a whole byte per lookup.
        /// </summary>
        static ushort[] table = new ushort[256];

        public static void InitializeTable(InitialCrcValue initialValue)
        {
            TableInitialized = true;
            CRC16.initialValue = (ushort)initialValue;

            ushort remainder;
            ushort dividend;
            for (int i = 0; i < table.Length; i++)
            {
                remainder = 0; //The remainder for this particular dividend   
                dividend = (ushort)(i << 8);
                for (byte bitsPosition = 8; bitsPosition > 0; bitsPosition--)
                {
                    if (((remainder ^ dividend) & 0x8000) != 0)
                        remainder = (ushort)((remainder << 1) ^ poly);
                    else
                        remainder <<= 1;
                    dividend <<= 1;
                }
                table[i] = remainder;
            }
        }
        /// <summary>
        /// Sprawdza CRC liczone dla każdego bloku za pomocą przesunięć, zgodnie z standardem wmbus
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static bool CheckWMbusCRC(byte[] bytes)
        {
            if (!TableInitialized)
                InitializeTable(InitialCrcValue.Zeros);

            // The last two bytes hold the stored check and are excluded; fewer than two bytes
            // makes the temporary array size negative and throws.
            byte[] tox2 = ComputeChecksumBytes(bytes, true);
            // The stored value must be the bitwise complement of the computed CRC, high byte
            // first.
            if (bytes[bytes.Length - 2] == (byte)(~tox2[0]) && bytes[bytes.Length - 1] == (byte)(~tox2[1]))
                return true;
            return false;
        }

        public static bool CheckCRC16(byte[] arr)
        {
            if (!TableInitialized)
                InitializeTable(InitialCrcValue.Zeros);
            // Arrays shorter than two bytes cannot hold a check value and return false.
            if (arr.Length > 1)
            {
                ushort crc = Crc16(arr);
                if ((arr[arr.Length - 2] == ((crc >> 8) & 0xFF)) && (arr[arr.Length - 1] == (crc & 0xFF)))
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        public static byte[] AddCRC16(byte[] arr)
        {
            if (!TableInitialized)
                InitializeTable(InitialCrcValue.Zeros);
            byte[] buf = new byte[arr.Length + 2];
            Array.Copy(arr, 0, buf, 0, arr.Length);
            // The two zero bytes just added are excluded by Crc16, so the CRC covers only the
            // original input and matches what CheckCRC16 later recomputes.
            ushort crc = Crc16(buf);
            buf[buf.Length - 2] = (byte)((crc >> 8) & 0xFF);
            buf[buf.Length - 1] = (byte)(crc & 0xFF);
            return buf;
        }

        static ushort ComputeChecksum(byte[] bytes)
        {
            ushort remainder = initialValue;
            for (int i = 0; i < bytes.Length; ++i)
            {
                // The index is the top byte of the running remainder XOR the next data byte, so it
                // always falls within 0 to 255.
                remainder = (ushort)((remainder << 8) ^ table[(((remainder >> 8) ^ (0xff & bytes[i])))]);
            }
            return remainder;
        }

        static byte[] ComputeChecksumBytes(byte[] bytes)
        {
            ushort crc = ComputeChecksum(bytes);
            return new byte[] { (byte)(crc >> 8), (byte)(crc & 0xFF) };
        }

        static byte[] ComputeChecksumBytes(byte[] bytes, bool ContatinsCRC)
        {
            byte[] tmp = new byte[bytes.Length - 2];
            Array.Copy(bytes, 0, tmp, 0, tmp.Length);
            ushort crc = ComputeChecksum(tmp);
            return new byte[] { (byte)(crc >> 8), (byte)(crc & 0xFF) };
        }

        static ushort Crc16(byte[] dane)
        {
            int b;
            ushort temp = 0xFFFF;
            // Stops two bytes short of the end, treating the tail as the slot for the check value.
            for (int x = 0; x < dane.Length - 2; x++)
            {
                temp ^= dane[x];
                for (b = 0; b < 8; b++)
                {
                    if ((temp & 1) == 1)
                    {
                        // Reflected, LSB-first update: shift right and XOR 0xA001 when the bit
                        // shifted out is 1.
                        temp = (ushort)((temp >> 1) ^ 0xA001);
                    }
                    else
                    {
                        temp = (ushort)(temp >> 1);
                    }
                }
            }
            return temp;
        }
    }
}
