/*
 * Holds a Wmbus frame together with the uint timestamp, the short Afc and the signed Rssi values
 * passed in with it; private setters mean only the constructor assigns them.
 */
namespace AT.Communication.Protocols.APT_VERTI_1.Structs
{
    public struct SniffedFrame
    {
        #region Constructors

        public SniffedFrame(uint timeStamp, short afc, sbyte rssi, Wmbus.Frame frame)
        {
            Timestamp = timeStamp;
            Afc = afc;
            Rssi = rssi;
            Frame = frame;
        }

        #endregion

        #region Properties

        public uint Timestamp { get; private set; }
        public short Afc { get; private set; }
        public sbyte Rssi { get; private set; }
        public Wmbus.Frame Frame { get; private set; }

        #endregion
    }
}
