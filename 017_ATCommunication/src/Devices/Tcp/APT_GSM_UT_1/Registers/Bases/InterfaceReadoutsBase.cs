/*
 * Decodes a read-only archive record of one connection interface: three 32-bit recent counters, a
 * BCD timestamp read as UTC and shown in local time, a readout count and a series of 6-byte delta
 * entries. Subclasses supply only InterfaceNumber. Each decode resizes Length to the bytes the
 * record actually used, so Length starts at the 163-byte maximum and afterwards reflects the last
 * decoded record.
 */
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Bases
{
  using AT.Models;

  /// <summary>
  /// Archiwum odczytów wejścia przyłączeniowego.
  /// </summary>
  public abstract class InterfaceReadoutsBase : Register<InterfaceReadouts>
  {
    /// <summary>
    /// 163 is the 19-byte header plus 24 six-byte delta entries, which is the size of a record
    /// holding 25 readouts.
    /// </summary>
    private const byte MaxLenght = 163;

    /// <summary>
    /// Numer wejścia przyłączeniowego.
    /// </summary>
    protected abstract byte InterfaceNumber { get; }

        private byte _length;

        protected InterfaceReadoutsBase()
        {
            this._length = MaxLenght;
        }

    /// <summary>
    /// Długość rejestru.
    /// </summary>
    public override byte Length
    {
            get { return this._length; }
            // Writes are ignored; only OnDecode changes the length.
            set { }
    }

    /// <summary>
    /// Nie można wykonać zapisu do rejestru.
    /// </summary>
    public override Boolean IsReadOnly
    {
      get { return true; }
    }

    protected override InterfaceReadouts OnDecode(byte[] data)
    {
        var result = new InterfaceReadouts();
        result.InterfaceNumber = this.InterfaceNumber;
        result.ForwardRecentReadout = data.ToUInt32(0, false);
        result.ReverseRecentReadout = data.ToUInt32(4, false);
        result.BalancedRecentReadout = data.ToInt32(8, false);
        // Byte 18 holds the number of readouts, and only count - 1 delta entries follow the
        // header.
        result.ReadoutsCount = data[18];

        if (result.ReadoutsCount > 0)
        {
            // interesuje nas godzina ostaniego odczytu - czyli z ostatniej tabojki
            var tbojDT = DateTime.SpecifyKind(data.BcdToDateTime(12), DateTimeKind.Utc);
            result.ReadoutDate = tbojDT.ToLocalTime();

            result.ForwardDelta = new ushort[result.ReadoutsCount - 1];
            result.ReverseDelta = new ushort[result.ReadoutsCount - 1];
            result.BalancedDelta = new short[result.ReadoutsCount - 1];

            // Entry i starts at 19 + 6i, with forward at +0, reverse at +2 and signed balanced at
            // +4; for a count of 3, the entries sit at 19 and 25.
            for (int i = 0; i < result.ReadoutsCount - 1; i++)
            {
                result.ForwardDelta[i] = data.ToUInt16(19 + i * 6, false);
                result.ReverseDelta[i] = data.ToUInt16(19 + i * 6 + 2, false);
                result.BalancedDelta[i] = data.ToInt16(19 + i * 6 + 4, false);
            }
            // For example, a count of 3 gives 19 + 2 * 6 = 31 bytes, and a count of 1 gives 19
            // bytes with empty delta arrays.
            this._length = (byte)(19 + (result.ReadoutsCount - 1) * 6);
        }
        else
        {
            // With no readouts, ReadoutDate keeps its default value and the delta arrays stay
            // null.
            this._length = 19;
        }

        return result;
    }

        protected override byte[] OnEncode(InterfaceReadouts value)
        {
            throw new NotSupportedException();
        }
    }
}
