/*
 * Defines a read-only, one-byte, manufacturer-specific register numbered 0x2E that can be read but
 * not saved or reset. Its range of 0 to 255 spans every value a byte can hold. All other behaviour
 * comes from WmbusRegisterByte.
 */
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    
    public class CorrectCreditsCounter : WmbusRegisterByte
    {
        #region Overrided Properties

        internal override VIF_CODES VifCode => VIF_CODES.VIF_MANUFACTURER_SPECIFIC;
        internal override DataFieldTypes Type => DataFieldTypes.DIF_8_BIT_INTEGER;
        #endregion
        public override byte Number => 0x2E;

        public override bool IsReadOnly => true;

        #region Constructors
        internal CorrectCreditsCounter()
        {
        }
        #endregion
        #region Properties

        public override byte MinValue => 0;
        public override byte MaxValue => 255;
        public override bool CanBeSaved => false;
        public override bool CanBeRead => true;
        public override bool CanBeReset => false;

        #endregion
    }
}
