/*
 * Read-only register number 27 holding a little-endian 16-bit value; encoding flags the register
 * as read before letting RegisterUInt16 produce the bytes.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers
{
  public class MaxTemperatureFrom12MonthsBefore : RegisterUInt16
    {
    public override bool IsLittleEndian
    {
      get { return true; }
    }

    public override bool IsReadOnly
    {
      get { return true; }
    }

    public override byte Number
    {
      get { return 27; }
    }

    protected override byte[] OnEncode(ushort value)
    {
      IsRead = true;
      return base.OnEncode(value);
    }
  }
}
