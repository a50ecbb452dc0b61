namespace AT.Communication.Devices.Tcp.AT_K_GSMRS232_3Gth.Registers.Data
{
    /// <summary>
    /// Informacje o bieżącym obszarze stacji GSM
    /// </summary>
    public class GsmLacCid
    {
        public ushort Lac;
        /// <summary>
        /// Wide enough for a four-byte cell id; a two-byte id from a short reply is widened into
        /// it.
        /// </summary>
        public uint Cid;

        public override string ToString()
        {
            return string.Format("Lac: {0}; Cid: {1};", this.Lac, this.Cid);
        }
    }
}
