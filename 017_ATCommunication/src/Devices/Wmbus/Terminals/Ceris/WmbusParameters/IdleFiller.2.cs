using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Conversion;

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
