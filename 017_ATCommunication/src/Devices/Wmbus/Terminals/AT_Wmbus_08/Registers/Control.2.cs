/*
 * Treats bit 1 (mask 0x02) of a single byte as an on/off flag. Decoding ignores the other bits,
 * and encoding writes them as zero.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers {
  public class Control : Register<bool> {
    public override byte Length { get { return 1; } set {} }

    public override byte Number { get { return RegisterCodes.Control; } }

    public override bool IsReadOnly { get { return false; } }

    protected override bool OnDecode(byte[] data) {
      return (data[0] & 0x02) > 0;
    }

    protected override byte[] OnEncode(bool value) {
      // Writing true yields 0x02 and false yields 0x00.
      return new byte[] { (byte)(value ? 0x02 : 0x00) };
    }
  }
}
