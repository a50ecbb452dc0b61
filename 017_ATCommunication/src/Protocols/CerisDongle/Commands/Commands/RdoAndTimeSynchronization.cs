/*
 * Builds and parses the 14-byte "SH" command without passing it through Encryption. Layout: Sleep,
 * a fixed 11, the network address, a fixed 14, the serial number at 4 to 7, an optional time stamp
 * at 8 to 11, a flag byte and a MultiRdo marker.
 */
using System;
using Apt.Utils.Conversion;
using AT.Communication.Protocols.CerisDongle.Data;

namespace AT.Communication.Protocols.CerisDongle.Commands.Commands
{
  public class RdoAndTimeSynchronization : CommandBase
  {
    public RdoAndTimeSynchronization()
    {
    }

    public RdoAndTimeSynchronization(byte[] encodedData)
    {
      Decode(encodedData);
    }

    public RdoAndTimeSynchronization(byte sleep, byte networkAddress, uint sn, DateTime? dateTime, FramesToRead framesToRead, bool multiRdo)
    {
      Sleep = sleep;
      NetworkAddress = networkAddress;
      Sn = sn;
      DateTime = dateTime;
      FramesToRead = framesToRead;
      MultiRdo = multiRdo;
      Encode();
    }

    public override string Command
    {
      get { return "SH"; }
    }

    public byte Sleep { get; private set; }
    public byte NetworkAddress { get; private set; }
    public uint Sn { get; private set; }
    public DateTime? DateTime { get; private set; }
    /// <summary>
    /// True exactly when a DateTime is present; this drives bit 7 of byte 12.
    /// </summary>
    public bool Synchronize { get { return DateTime.HasValue; } }
    public FramesToRead FramesToRead { get; private set; }
    public bool MultiRdo { get; private set; }

    protected override void OnDecode(byte[] encodedData)
    {
      if (encodedData == null)
      {
        throw new ArgumentNullException("encodedData");
      }
      if (encodedData.Length < 14)
      {
        throw new ArgumentOutOfRangeException("encodedData");
      }
      Sleep = encodedData[0];
      NetworkAddress = encodedData[2];
      Sn = encodedData.ToUInt32(4, false);
      // Bit 7 of byte 12 says whether bytes 8 to 11 hold a time stamp; when it is clear, DateTime
      // is null.
      DateTime = (encodedData[12] & 0b10000000) != 0 ? DateTimeExtension.DecodeTimeStamp(encodedData.ToUInt32(8, false)) : (DateTime?)null;
      FramesToRead = (FramesToRead)(encodedData[12] & 0b01111111);
      // Only the exact value 0x77 means MultiRdo; any other byte reads as false.
      MultiRdo = encodedData[13] == 0x77;
    }

    protected override byte[] OnEncode()
    {
      var encodedData = new byte[14];

      encodedData[0] = Sleep;
      encodedData[1] = 11;
      encodedData[2] = NetworkAddress;
      encodedData[3] = 14;
      Sn.GetBytes(false, encodedData, 4);
      // Without a DateTime, bytes 8 to 11 stay zero.
      if (DateTime.HasValue)
      {
        DateTime.Value.GetTimeStamp().GetBytes(false, encodedData, 8);
      }
      // Synchronizing with FramesToRead value 5 gives 0x80 | 0x05 = 0x85. Only the low seven bits
      // of FramesToRead are kept.
      encodedData[12] = (byte)((Synchronize ? 0b10000000 : 0b00000000) | (0x7F & (byte)FramesToRead));
      encodedData[13] = (byte)(MultiRdo ? 0x77 : 0);

      return encodedData;
    }
  }
}
