/*
 * Exposes the single-byte read-only boot version under its register number, with all coding
 * inherited from RegisterByte.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers {
  public class BootVersion : RegisterByte {
    public override byte Number {
      get { return RegisterCodes.BootVersion; }
    }

    public override bool IsReadOnly { get { return true; } }
  }
}
