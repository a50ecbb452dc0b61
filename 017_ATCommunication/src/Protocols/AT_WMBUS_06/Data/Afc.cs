namespace AT.Communication.Protocols.AT_WMBUS_06.Data
{
    public class Afc
    {
        /// <summary>
        /// Offset byte centred on 128 with 0.29 per step, for example 138 gives (138 - 128) * 0.29
        /// = 2.90.
        /// </summary>
        public static decimal CalculateAfcFromOafc(byte oafc)
        {
            return (oafc - 128)*0.29M;
        }

        public static byte CalculateOAfcFromAfc(decimal afc)
        {
            // Inverse of the conversion above, for example -2.90 gives -10 + 128 = 118; the cast
            // truncates toward zero.
            var result = (byte)((afc / 0.29M) + 128);  // Sluzi na nastavenie odchylky std freku moze byt aj v mininus !
            return result;
        }
    }
}
