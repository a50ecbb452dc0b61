/*
 * Ultrimis volume register that exposes its value as one instantaneous reading.
 */
using AT.Communication.Registers;
using AT.Models.Devices;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.Ultrimis.Registers
{
    class Volume : Register<decimal>
    {
        internal override bool HasInstantReadParameters
        {
            get { return true; }
        }

        public Volume()
            : base(RegisterCodes.Volume)
        { }

        public override ParameterBase[] GetParameters()
        {
            // Without a value an empty array is returned; otherwise one Numeric in litres with no
            // prefix is returned, because 1 dm3 equals 1 L, so a value of 125 is reported as 125
            // L.
            if (ValueObject == null)
                return new ParameterBase[] {};

            // Jednostki w rejestrze są w 1 dm3
            return new ParameterBase[]
            {
                new Numeric(AT.Models.Parameters.Types.ValInstantaneous, Value, SiPrefixes.NoPrefix, Units.L, "1")
            };
        }
    }
}
