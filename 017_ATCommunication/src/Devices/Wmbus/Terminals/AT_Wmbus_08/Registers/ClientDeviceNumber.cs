/*
 * Exposes register 52 as a little-endian unsigned 32-bit client device number. The number is
 * capped at 99999999, the largest eight-digit decimal, and is reported as an alphanumeric
 * parameter.
 */
using System.Globalization;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class ClientDeviceNumber : RegisterUInt32
	{
		public override uint MaxValue => 99999999;

		public uint DefaultValue => 1U;

		public override byte Number { get { return 52; } }

		public override bool IsReadOnly { get { return false; } }

		public override bool IsLittleEndian { get { return true; } }

        public override AT.Models.Parameters.ParameterBase[] GetParameters()
		{
			// The invariant culture keeps the parameter text free of culture-specific digits or
			// grouping.
			return new AT.Models.Parameters.ParameterBase[]
			{
				new AT.Models.Parameters.Alphanumeric(AT.Models.Parameters.Types.NumberOfClientDevice, Value.ToString(CultureInfo.InvariantCulture), "1")
			};
		}

        internal override bool HasInstantReadParameters => true;
    }
}
