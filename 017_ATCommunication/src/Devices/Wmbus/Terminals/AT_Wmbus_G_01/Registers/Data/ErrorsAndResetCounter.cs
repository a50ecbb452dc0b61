/*
 * Immutable record of eight byte values, each passed to the constructor and readable through a
 * property with a private setter.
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
        /// Parameters map by name onto the properties, and any byte value is accepted without
        /// checks.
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
