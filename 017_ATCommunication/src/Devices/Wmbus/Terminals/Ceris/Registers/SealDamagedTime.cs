/*
 * Read-only register number 24 holding a little-endian 32-bit signed value; encoding sets IsRead
 * before letting RegisterInt32 produce the bytes.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers
{
    public class SealDamagedTime : RegisterInt32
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
      get { return 24; }
    }

    protected override byte[] OnEncode(int value)
    {
      IsRead = true;
      return base.OnEncode(value);
    }
  }
}
