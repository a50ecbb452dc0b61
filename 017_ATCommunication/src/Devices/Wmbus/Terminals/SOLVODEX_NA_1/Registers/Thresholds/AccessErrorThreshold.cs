/*
 * Defines a writable manufacturer-specific register, number 94, that carries an 8-bit access error
 * threshold. Writes accept values from 1 to 255, so only zero is excluded. The register can be
 * read and saved but not reset, and the byte base class does the encoding.
 */
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Thresholds
{

    public class AccessErrorThreshold : WmbusRegisterByte
    {
        internal AccessErrorThreshold()
        {
        }

        internal override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_8_BIT_INTEGER; }
        }

        public override byte Number
        {
            get { return 94; }
        }

        public override byte MinValue
        {
            // Zero is the one byte value below this minimum, so a zero threshold cannot be
            // written.
            get { return 0x01; }
        }

        public override byte MaxValue
        {
            get { return 0xFF; }
        }

        public override bool CanBeSaved
        {
            get { return true; }
        }

        public override bool CanBeRead
        {
            get { return true; }
        }

        public override bool CanBeReset
        {
            get { return false; }
        }
    }



}
