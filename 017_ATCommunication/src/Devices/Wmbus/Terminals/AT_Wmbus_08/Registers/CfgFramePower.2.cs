/*
 * Converts a one-byte power setting to FramePowerTypes. Decoding recognizes the raw values 8, 40
 * and 63 as Low, Normal and High and turns anything else into OutOfRange. Encoding accepts only
 * those three types and writes the enum's own numeric value. A written setting therefore reads
 * back as the same type only if Low, Normal and High carry the numbers OnDecode tests.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Data;
using AT.Communication.Registers;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers {
  public class CfgFramePower : Register<FramePowerTypes> {
    public FramePowerTypes MaxValue { get { return FramePowerTypes.Normal; } }
    public FramePowerTypes MinValue { get { return FramePowerTypes.Low; } }
    public FramePowerTypes DefaultValue { get { return FramePowerTypes.Low; } }
    public override byte Length { get { return 1; } set {} }

    public override byte Number { get { return RegisterCodes.CfgFramePower; } }

    public override bool IsReadOnly { get { return false; } }

    protected override FramePowerTypes OnDecode(byte[] data) {
      switch (data[0]) {
        case 8:
          return FramePowerTypes.Low;
        case 40:
          return FramePowerTypes.Normal;
        case 63:
          return FramePowerTypes.High;
        default:
          // An unknown device byte yields OutOfRange instead of failing the read. OnEncode refuses
          // to write that value back.
          return FramePowerTypes.OutOfRange;
      }
    }

    protected override byte[] OnEncode(FramePowerTypes value) {
      switch (value) {
        case FramePowerTypes.Low:
        case FramePowerTypes.Normal:
        case FramePowerTypes.High:
          return new byte[] { (byte)value };
        default:
          // OutOfRange and any other value not listed above throw here.
          throw new ArgumentOutOfRangeException("value", String.Format("Can't write value other than: {0}, {1}, {2}", FramePowerTypes.Low, FramePowerTypes.Normal, FramePowerTypes.High));
      }
    }
  }
}
