/*
 * Holds a period as a single byte counting quarter seconds, limited on write to 1 to 60 seconds.
 */
using AT.Communication.Registers;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers {
  public class CfgFramePeriod : Register<TimeSpan> {
    public TimeSpan MaxValue { get { return TimeSpan.FromSeconds(60); } }
    public TimeSpan MinValue { get { return TimeSpan.FromSeconds(1); } }
    public TimeSpan DefaultValue { get { return TimeSpan.FromSeconds(45); } }
    public override byte Length { get { return 1; } set {} }

    public override byte Number { get { return RegisterCodes.CfgFramePeriod; } }

    public override bool IsReadOnly { get { return false; } }

    protected override TimeSpan OnDecode(byte[] data) {
      // Example: a byte of 180 decodes to 45 seconds, the default.
      return TimeSpan.FromSeconds(data[0] / 4d);
    }

    protected override byte[] OnEncode(TimeSpan value) {
      if (value < MinValue || value > MaxValue)
        throw new ArgumentOutOfRangeException("value", String.Format("value must be in range <{0}, {1}>", MinValue, MaxValue));

      // Fractions below a quarter second are truncated by the cast: 1.3 s becomes 5 and reads back
      // as 1.25 s. 60 s gives 240, which still fits a byte.
      return new byte[] { (byte)(value.TotalSeconds * 4) };
    }
  }
}
