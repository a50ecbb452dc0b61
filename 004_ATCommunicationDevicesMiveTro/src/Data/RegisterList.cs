using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data {
    /// <summary>
    /// RegisterList - counts and lists all registers selected for a current tariff.
    /// Does not include 0x0000 filler.Tariffs can be changed either by service
    /// tool software, or by OMS server. The register is read-only.
    /// </summary>
    internal static class RegisterList {
        /// <summary>
        /// Decode registers from bytes
        /// </summary>
        /// <param name="encodedData">source of data</param>
        /// <param name="index">starting index</param>
        /// <returns>created register</returns>
        public static IList<Register> Decode(byte[] encodedData, int index)
        {
            // Each byte becomes one Register entry. At most 16 are taken, and fewer if the array
            // ends before index plus 16. Zero bytes are kept as entries here.
            return encodedData.Skip(index).Take(16).Cast<Register>().ToArray();
        }

        /// <summary>
        /// Encode registers to bytes
        /// </summary>
        /// <param name="registerList">registers to encode</param>
        /// <param name="destination">target of data</param>
        /// <param name="index">starting index</param>
        public static void Encode(this IList<Register> registerList, byte[] destination, int index)
        {
            // A null list writes nothing and leaves destination unchanged.
            if (registerList == null)
                return;
            // Only the first 16 entries are written and extra ones are ignored. Slots after Count
            // keep their old content. Destination must hold index plus the written count, because
            // no length check is made.
            for (var i = 0; i < registerList.Count && i < 16; i++)
            {
                destination[index + i] = (byte)registerList[i];
            }
        }
    }
}
