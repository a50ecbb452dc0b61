using System;

using AT.Communication.Devices.Wmbus.Terminals.Models;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    /// <summary>
    /// Number of possible resets.
    /// </summary>
    public class EeReset : DecodingDataBase
    {
        /// <summary>
        /// Total number of resets.
        /// </summary>
        public byte AllResets;

        /// <summary>
        /// The voltage drop.
        /// </summary>
        public byte BorResets;

        /// <summary>
        /// The illegal opcode.
        /// </summary>
        public byte IllopResets;

        /// <summary>
        /// The independent watchdog.
        /// </summary>
        public byte IwdgResets;

        /// <summary>
        /// The power-on reset.
        /// </summary>
        public byte PorResets;

        /// <summary>
        /// The debugerr.
        /// </summary>
        public byte SwimResets;
        /// <summary>
        /// The window watchdog.
        /// </summary>
        public byte WwdgResets;

        /// <summary>
        /// Decodes the specified encoded data.
        /// </summary>
        /// <param name="encodedData">Data to decode.</param>
        internal override void Decode(byte[] encodedData)
        {
            // Four bytes are expected. Byte 0 is the total. Bytes 1..3 each pack two 4-bit
            // counters, high nibble first.
            AllResets = encodedData[0];

            // Each per-cause counter is 0..15. For example, byte 0x3A gives PorResets 3 and
            // IwdgResets 10.
            PorResets = (byte)(encodedData[1] >> 4);
            IwdgResets = (byte)(encodedData[1] & 0x0F);

            IllopResets = (byte)(encodedData[2] >> 4);
            SwimResets = (byte)(encodedData[2] & 0x0F);

            WwdgResets = (byte)(encodedData[3] >> 4);
            BorResets = (byte)(encodedData[3] & 0x0F);
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // The print order differs from the decode order.
            return string.Format("all: {0} por: {1} iwdg: {2} illop: {3} swim: {4} wwdg: {5} bor: {6}",
                AllResets, PorResets, IwdgResets,
                IllopResets, SwimResets, WwdgResets, BorResets);
        }
    }
}
