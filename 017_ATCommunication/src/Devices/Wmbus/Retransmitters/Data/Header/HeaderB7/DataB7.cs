/*
 * Same entry and AFC conversion as DataB6, used for 0xB7 headers.
 */
namespace AT.Communication.Devices.Wmbus.Retransmitters.Data.Header.HeaderB7
{
    public class DataB7 : Devices.Wmbus.Retransmitters.Data.Header.HeaderB6.DataB6
    {

        #region Contructors

        public DataB7(ushort raField, sbyte? rssi, byte? afc) : base(raField, rssi, afc)
        {
        }

        #endregion
    }
}
