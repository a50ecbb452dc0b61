/*
 * Carries eight single-byte values in read-only properties that are set once through the
 * constructor.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data
{
    public class ErrorsAndResetCounter
    {
        public byte RfRdy { get; private set; }
        public byte RecPrep { get; private set; }
        public byte FrWait { get; private set; }
        public byte State { get; private set; }
        public byte RFisr { get; private set; }
        public byte Status { get; private set; }
        public byte RstCnt { get; private set; }
        public byte LastRst { get; private set; }
        /// <summary>
        /// Parameters follow the property declaration order, so callers must pass them in that
        /// sequence; each is a raw byte from 0 to 255 and is stored unchecked.
        /// </summary>
        public ErrorsAndResetCounter(byte rfRdy, byte recPrep, byte frWait, byte state, byte rFisr, byte status, byte rstCnt, byte lastRst)
        {
            LastRst = lastRst;
            RstCnt = rstCnt;
            Status = status;
            RFisr = rFisr;
            State = state;
            FrWait = frWait;
            RecPrep = recPrep;
            RfRdy = rfRdy;
        }
    }
}
