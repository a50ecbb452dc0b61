/*
 * One retransmitter entry from a 0xB6 header: its RaField, signed RSSI and an AFC value turned
 * from a raw byte into a signed decimal.
 */
namespace AT.Communication.Devices.Wmbus.Retransmitters.Data.Header.HeaderB6
{
    public class DataB6 : IRetransmitterData
    {
        #region Properties

        public sbyte? Rssi { get; set; }

        public decimal? Afc { get; set; }
        public ushort RaField { get; set; }
        #endregion

        #region Contructors

        public DataB6(ushort raField, sbyte? rssi, byte? afc)
        {
            RaField = raField;
            Rssi = rssi;

            // Example: raw 130 gives (130 - 128) * 0.29 = 0.58, raw 128 gives 0, raw 0 gives
            // -37.12; null stays null.
            Afc = afc == null ? (decimal?)null : (afc - 128) * 0.29m;
        }

        #endregion
    }
}
