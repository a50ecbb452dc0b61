/*
 * Base for registers with a manufacturer-specific VIF; it seals both VIF members so subclasses
 * cannot change them.
 */
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common.ManufacturerSpecific
{
    public abstract class WmbusRegisterVifManufacturer<T> : WmbusRegister<T>
    {
        #region WmbusRegister<T> Members

        internal sealed override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }
            
        internal sealed override byte[] ManufacturerVife
        {
            // The VIF extension is a single byte, the register's own Number.
            get { return new byte[] { Number }; }
        }

        #endregion
    }
}
