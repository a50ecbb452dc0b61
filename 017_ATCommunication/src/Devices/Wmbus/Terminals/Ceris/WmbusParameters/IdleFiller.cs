/*
 * Builds a wM-Bus parameter with DIF 0x2F, no data and its length set.
 */
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.WmbusParameters
{
    internal class IdleFiller : Parameter
    {
        public IdleFiller()
            : base(new Dib(0x2F, ArrayExtension.Empty), null)
        {
            Data = ArrayExtension.Empty;
            SetLength();
        }
    }
}
