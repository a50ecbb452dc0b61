/*
 * Read-only register 48 holding three voltages of one byte each, scaled at 21.10 steps per volt
 * and exposed as three parameters in volts.
 */
using AT.Communication.Registers;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;
using Units = AT.Models.Parameters.Units;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class Voltages : Register<decimal[]>
	{
		private const decimal Multiplier = 21.10M;

		public override byte Length
		{
			get { return 3; }
			set { }
		}

		public override byte Number
		{
			get { return 48; }
		}

		public override bool IsReadOnly
		{
			get { return true; }
		}

		protected override decimal[] OnDecode(byte[] data)
		{
			// Each byte is divided by 21.10 and rounded to 2 places, so 76 gives 3.60.
			return new[]
			       {
				       (data[0]/Multiplier).Round(2),
				       (data[1]/Multiplier).Round(2),
				       (data[2]/Multiplier).Round(2)
			       };
		}

		protected override byte[] OnEncode(decimal[] value)
		{
			// Multiplying back and casting drops the fraction, so 3.60 gives 75.96 and then 75; a
			// product above 255 throws OverflowException, since a decimal-to-byte conversion is
			// always checked.
			return new[]
			       {
				       (byte) (value[0]*Multiplier),
				       (byte) (value[1]*Multiplier),
				       (byte) (value[2]*Multiplier)
			       };
		}

		public override ParameterBase[] GetParameters()
		{
			// Needs Value to hold at least three entries.
			return new ParameterBase[]
			       {
				       new Numeric(Types.Voltage1, Value[0], unit: Units.Volt),
				       new Numeric(Types.Voltage2, Value[1], unit: Units.Volt),
				       new Numeric(Types.Voltage3, Value[2], unit: Units.Volt)
			       };
		}


		internal override bool HasInstantReadParameters
		{
			get { return true; }
		}
	}
}
