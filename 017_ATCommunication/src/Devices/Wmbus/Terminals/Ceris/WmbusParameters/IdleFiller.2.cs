/*
 * Defines a wM-Bus parameter whose DIB has the byte 0x2f and no further bytes, with an empty
 * payload and a matching length.
 */
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.WmbusParameters
{
    internal class IdleFiller : Parameter
    {
        #region Constructors

        public IdleFiller()
            : base(new Dib(0x2f, ArrayExtension.Empty))
        {
            Data = ArrayExtension.Empty;
            SetLength();
        }

        #endregion
    }
}
