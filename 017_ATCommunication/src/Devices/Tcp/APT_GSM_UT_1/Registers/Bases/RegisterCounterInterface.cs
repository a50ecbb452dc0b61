/*
 * Reads and writes the 12-byte counter register of one connection interface. Unsigned forward and
 * reverse counters sit at offsets 0 and 4, and a signed balanced counter sits at 8, all using the
 * same byte-order flag. Subclasses choose the interface through InterfaceNumber, which is copied
 * into decoded values but never written to the bytes.
 */
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Bases
{
  /// <summary>
  /// Liczniki poszczególnych cyfr wejść przyłączeniowych.
  /// </summary>
  public abstract class RegisterCounterInterface : Register<CounterInterface>
  {
    protected abstract byte InterfaceNumber { get; }

    public override bool IsReadOnly => false;

    public override byte Length
    {
      get { return 12; }
      set { }
    }

    protected override CounterInterface OnDecode(byte[] data)
    {
        if (data == null)
        {
            throw new ArgumentNullException("data");
        }

        return new CounterInterface()
            {
                InterfaceNumber = this.InterfaceNumber,
                CounterForward = data.ToUInt32(0, false),
                CounterReverse = data.ToUInt32(4, false),
                CounterBalanced = data.ToInt32(8, false)
            };
    }

    protected override byte[] OnEncode(CounterInterface value)
    {
        if (value == null)
            throw new ArgumentNullException("value");

      // The buffer is sized from Length, so it matches the 12 bytes that decode reads.
      byte[] data = new byte[Length];

      value.CounterForward.GetBytes(false, data, 0);
      value.CounterReverse.GetBytes(false, data, 4);
      // The signed balanced counter goes into the last four bytes, 8 to 11.
      value.CounterBalanced.GetBytes(4, false, data, 8);

      return data;
    }
  }
}
