/*
 * Represents the writable register 160 as a 4-byte little-endian UInt32 manufacturer number. For
 * parameter reads it exposes the number as a single Alphanumeric parameter.
 */
using System.Globalization;
using AT.Communication.Registers;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg
{
    public class CfgManufacturerNumber : RegisterUInt32
    {
        public override byte Length
        {
            get { return 4; }
        }

        public override byte Number
        {
            get { return 160; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override bool IsLittleEndian
        {
            get { return true; }
        }

        public override ParameterBase[] GetParameters()
        {
            return
                new ParameterBase[]
                {
                    new Alphanumeric(Types.RegisterCfgManufacturerNumber, this.Value.ToString(CultureInfo.InvariantCulture),
                                     "1", null)
                };
        }

        /// <summary>
        /// Returning true marks this register as one whose parameters are available for instant
        /// reads.
        /// </summary>
        internal override bool HasInstantReadParameters
        {
            get { return true; }
        }
    }
}
