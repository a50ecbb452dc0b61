/*
 * Reads and writes the 42-byte configuration register of one connection interface. The layout is a
 * float pulse constant at 0, eleven 16-bit thresholds and periods at even offsets 4 to 24, and a
 * 16-byte ASCII name at 26. Decode and encode share these offsets and the byte-order flag.
 * ValidateOnEncode limits the name so it fits the remaining 16 bytes.
 */
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Bases
{
  /// <summary>
  /// Parametry numeru wejścia przyłączeniowego.
  /// </summary>
  public abstract class RegisterCounterInterfaceConfig : Register<CounterInterfaceConfig>
  {
    protected abstract byte InterfaceNumber { get; }

    public override bool IsReadOnly => false;

    public override byte Length
    {
      // 4 float bytes + 11 * 2 threshold bytes + 16 name bytes = 42.
      get { return 42; }
      set { }
    }

    protected override CounterInterfaceConfig OnDecode(byte[] data)
    {
        if (data == null)
        {
            throw new ArgumentNullException("data");
        }

        // Each threshold is read from 4 + 2k for k = 0 to 10, so the last one occupies bytes
        // 24-25; the name fills bytes 26-41.
        return new CounterInterfaceConfig()
            {
                InterfaceNumber = this.InterfaceNumber,
                Pulse = data.ToSingle(0, false),
                NoFlowDayVolumeTresh = data.ToUInt16(4, false),
                NoFlowCperiodVolumeTresh = data.ToUInt16(6, false),
                NoFlowCPeriod = data.ToUInt16(8, false),
                LeakageTreshold = data.ToUInt16(10, false),
                LeakageDurationTreshold = data.ToUInt16(12, false),
                MinFlowTreshold = data.ToUInt16(14, false),
                MinFlowVolumeTreshold = data.ToUInt16(16, false),
                MaxFlowTreshold = data.ToUInt16(18, false),
                MaxFlowDurationTreshold = data.ToUInt16(20, false),
                ReverseVolumeTreshold = data.ToUInt16(22, false),
                ReverseVolumeRegisteringTreshold = data.ToUInt16(24, false),
                InterfaceName = data.ToAsciiString(26, 16)
            };
    }

    protected override byte[] OnEncode(CounterInterfaceConfig value)
    {
      // The array starts zero-filled, so a name shorter than 16 characters leaves zero bytes after
      // it.
      byte[] data = new byte[42];

        value.Pulse.GetBytes(false, data, 0);
        value.NoFlowDayVolumeTresh.GetBytes(false, data, 4);
        value.NoFlowCperiodVolumeTresh.GetBytes(false, data, 6);
        value.NoFlowCPeriod.GetBytes(false, data, 8);
        value.LeakageTreshold.GetBytes(false, data, 10);
        value.LeakageDurationTreshold.GetBytes(false, data, 12);
        value.MinFlowTreshold.GetBytes(false, data, 14);
        value.MinFlowVolumeTreshold.GetBytes(false, data, 16);
        value.MaxFlowTreshold.GetBytes(false, data, 18);
        value.MaxFlowDurationTreshold.GetBytes(false, data, 20);
        value.ReverseVolumeTreshold.GetBytes(false, data, 22);
        value.ReverseVolumeRegisteringTreshold.GetBytes(false, data, 24);

        // Writes InterfaceName.Length bytes starting at 26; a 16-character name ends at byte 41,
        // the last byte of the buffer.
        value.InterfaceName.GetBytes(0, value.InterfaceName.Length, data, 26);

      return data;
    }

    protected override void ValidateOnEncode(CounterInterfaceConfig value)
    {
        // A null name is rejected because encode reads its Length.
        if (value.InterfaceName == null)
        {
            throw new ArgumentException("InterfaceName is empty.");
        }

        // Without this limit, a 17th character would land past the 42-byte buffer.
        if (value.InterfaceName.Length > 16)
        {
            throw new ArgumentException("InterfaceName is too long.");
        }

        // Characters 128 and above are rejected because the register holds one ASCII byte per
        // character.
        foreach (char letter in value.InterfaceName)
        {
            if (letter >= 128)
            {
                throw new FormatException(String.Format("Invalid character: {0}", letter));
            }
        }
    }
  }
}
