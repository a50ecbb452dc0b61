/*
 * Reads register 8, a read-only signed 16-bit little-endian voltage, and reports it in millivolts.
 */
using AT.Communication.Registers;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class DeviceVoltage : RegisterInt16
	{
		#region Overrides of Register

		public override bool IsLittleEndian { get { return true; } }

		public override byte Number { get { return 8; } }

		public override bool IsReadOnly { get { return true; } }

		public override AT.Models.Parameters.ParameterBase[] GetParameters()
		{
			// The raw value is passed unscaled with a milli prefix and a volt unit, so a reading
			// of 3600 means 3.6 V.
			return new AT.Models.Parameters.ParameterBase[] 
                { 
                    new AT.Models.Parameters.Numeric(Models.Parameters.Types.DeviceVoltage, this.Value, SiPrefixes.Mili, Units.V)
                };
		}

        internal override bool HasInstantReadParameters
        {
            get { return true; }
        }
		#endregion
	}
}
