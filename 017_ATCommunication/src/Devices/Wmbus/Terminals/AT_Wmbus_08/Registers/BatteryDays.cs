/*
 * Reads a two-byte read-only counter and exposes it, during instant reads, as the
 * BatteryRemainingLife parameter: a period of that many days. Decode and encode pass the same
 * byte-order flag to the conversion helpers, so a round trip keeps the value.
 */
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Models.Parameters;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers {
  public class BatteryDays : Register<UInt16> {
    internal BatteryDays() { }
    public override byte Length { get { return 2; } set {} }

    public override byte Number { get { return RegisterCodes.BatteryDays; } }

    public override bool IsReadOnly { get { return true; } }

    protected override UInt16 OnDecode(byte[] data) {
      return data.ToUInt16(0, true);
    }

    protected override byte[] OnEncode(UInt16 value) {
      return BitConverterExtension.GetBytes(value, true);
    }

    public override ParameterBase[] GetParameters() {
      return new ParameterBase[] {
          new Period(global::AT.Models.Parameters.Types.BatteryRemainingLife, TimeSpan.FromDays(Value)),
      };
    }
    internal override bool HasInstantReadParameters { get { return true; } }
  }
}
