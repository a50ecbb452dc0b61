using System;

namespace WmbusStandard
{
    public class MField
    {
        /// <summary>
        /// Dekoduje kod producenta z bajtów na tekst, w formie AAA
        /// </summary>
        /// <param name="data">Dane z ramki </param>
        /// <param name="index">pozycja na której znajduje się mfield</param>
        /// <returns>AAA</returns>
        public static string Decode(byte[] data, int index)
        {
            if (data.Length > (index + 1))
            {
                ushort m = (ushort)((data[index + 1] << 8 | data[index]) & 0x7FFF);
                return Decode(m);
            }
            return null;
        }

        /// <summary>
        /// Dekoodje kod producenta z wartości ushort z zakresyu od 0/0/0 do 31/31/31 na AAA
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string Decode(ushort data)
        {
            try
            {
                byte byte1 = (byte)(data / (32 * 32));
                byte byte2 = (byte)((data - (byte1 * 32 * 32)) / 32);
                byte byte3 = (byte)(data - (byte1 * 32 * 32) - (byte2 * 32));

                byte1 = (byte)(byte1 + 64);
                byte2 = (byte)(byte2 + 64);
                byte3 = (byte)(byte3 + 64);

                return (((Char)(byte1)).ToString() + ((Char)(byte2)).ToString() + ((Char)(byte3)).ToString()).ToUpper();
            }
            catch (Exception)
            { return ""; }
        }

        /// <summary>
        /// Inverse of Decode(ushort) for uppercase letters; at least three characters are required.
        /// </summary>
        public static ushort GetCode(string kod)
        {
            ushort I1 = (ushort)(((kod[0] - 64) & 0x7F) << 10);
            ushort I2 = (ushort)(((kod[1] - 64) & 0x1F) << 5);
            ushort I3 = (ushort)(((kod[2] - 64) & 0x1F));
            return (ushort)(I1 | I2 | I3);
        }

        /// <summary>
        /// BitConverter uses machine byte order; on little-endian machines this matches what
        /// Decode(byte[], int) reads.
        /// </summary>
        public static byte[] GetBytes(string kod)
        {
            var code = GetCode(kod);
            return BitConverter.GetBytes(code);
        }
    }
}
