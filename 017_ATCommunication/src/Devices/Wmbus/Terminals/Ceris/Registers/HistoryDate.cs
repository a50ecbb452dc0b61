/*
 * Read-only register number 21 that carries an optional date without interpreting any bytes.
 * Decoding ignores its input and returns the current Value. Encoding marks the register as read
 * and hands back the existing Data buffer.
 */
using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers
{
    public class HistoryDate : Register<DateTime?>, ICanBeSpontaneous
    {
    public HistoryDate()
    {
    }

    public HistoryDate(bool isSpontaneous)
    {
      this.IsSpontaneous = isSpontaneous;
    }


    public override bool IsReadOnly
    {
      get { return true; }
    }

    public override byte Number
    {
      get { return 21; }
    }

    public override byte Length { get; set; }
    public bool IsSpontaneous { get; private set; }

    protected override DateTime? OnDecode(byte[] data)
    {
      return this.Value;
    }

    protected override byte[] OnEncode(DateTime? value)
    {
      IsRead = true;
      return Data;
    }

  }
}
