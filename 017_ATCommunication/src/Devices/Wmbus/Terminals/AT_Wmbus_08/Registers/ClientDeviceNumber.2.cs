/*
 * Holds the client's device number as a little-endian unsigned 32-bit register with a maximum of
 * 99999999, at most eight decimal digits. During instant reads it is reported as an alphanumeric
 * ClientDeviceNumber parameter.
 */
using AT.Communication.Registers;
using AT.Models.Parameters;
using System.Globalization;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers {
  public class ClientDeviceNumber : RegisterUInt32 {
    public override uint MaxValue { get { return 99999999U; } }
    public uint DefaultValue { get { return 1U; } }
    public override byte Number { get { return RegisterCodes.ClientDeviceNumber; } }

    public override bool IsReadOnly { get { return false; } }
    public override bool IsLittleEndian { get { return true; } }

    public override ParameterBase[] GetParameters() {
      return new ParameterBase[] {
          new Alphanumeric(global::AT.Models.Parameters.Types.ClientDeviceNumber, Value.ToString(CultureInfo.InvariantCulture), "1"),
      };
    }
    internal override bool HasInstantReadParameters { get { return true; } }
  }
}
