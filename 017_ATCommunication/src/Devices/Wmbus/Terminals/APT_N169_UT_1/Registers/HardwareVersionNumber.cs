/*
 * Describes register 8, the device hardware version, as a read-only signed 8-bit value under the
 * hardware-version VIF. Decoding is inherited from WmbusRegisterSByte; this class fixes the
 * register identity and its 0-127 range and exposes the value as one Version parameter.
 */
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Models.Parameters;
using BaseTypes = AT.Models.Parameters.Types;
using ValueTypes = AT.Communication.Protocols.Wmbus.Data.ValueTypes;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
    public class HardwareVersionNumber : Common.WmbusRegisterSByte
    {
        internal HardwareVersionNumber()
        {
        }

        internal override ValueTypes ValueType
        {
            get { return ValueTypes.HardwareVersionNumber; }
        }

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_8_BIT_INTEGER; }
        }

        internal override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_FD_HARDWARE_VERSION_NUMBER; }
        }

        public override byte Number
        {
            get { return 8; }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        /// <summary>
        /// The range excludes negative sbyte values, leaving 0-127.
        /// </summary>
        public override sbyte MinValue
        {
            get { return 0; }
        }

        public override sbyte MaxValue
        {
            get { return 127; }
        }

        public override bool CanBeSaved
        {
            get { return false; }
        }

        public override bool CanBeRead
        {
            get { return true; }
        }

        public override bool CanBeReset
        {
            get { return false; }
        }

        internal override bool HasInstantReadParameters { get { return true; } }

        /// <summary>
        /// Uses the last decoded Value, so it reflects the device only after a read.
        /// </summary>
        public override ParameterBase[] GetParameters()
        {
            return new ParameterBase[]
            {
                new Numeric(BaseTypes.Version, Value),
            };
        }
    }
}
