/*
 * Decodes four bytes of reset counters. Byte 0 is the total, and bytes 1-3 each pack two 4-bit
 * counters, high nibble first, so each of those six counters reads 0-15.
 */
using AT.Communication.Devices.Wmbus.Terminals.Models;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public class EeReset : DecodingDataBase
    {
        public byte AllResets;
        public byte BorResets;
        public byte IllopResets;
        public byte IwdgResets;
        public byte PorResets;
        public byte SwimResets;
        public byte WwdgResets;

        internal override void Decode(byte[] encodedData)
        {
            this.AllResets = encodedData[0];
            // For example, 0x3A in byte 1 gives PorResets 3 and IwdgResets 10.
            this.PorResets = (byte) (encodedData[1] >> 4);
            this.IwdgResets = (byte) (encodedData[1] & 15);
            this.IllopResets = (byte) (encodedData[2] >> 4);
            this.SwimResets = (byte) (encodedData[2] & 15);
            this.WwdgResets = (byte) (encodedData[3] >> 4);
            this.BorResets = (byte) (encodedData[3] & 15);
        }

        /// <summary>
        /// Lists the total first, then the six nibble counters from byte 1 to byte 3, high nibble
        /// before low.
        /// </summary>
        public override string ToString()
        {
            return string.Format("all: {0} por: {1} iwdg: {2} illop: {3} swim: {4} wwdg: {5} bor: {6}"
                , this.AllResets
                , this.PorResets
                , this.IwdgResets
                , this.IllopResets
                , this.SwimResets
                , this.WwdgResets
                , this.BorResets);
        }
    }
}
