/*
 * Builds and parses the "SR" command: a plain length byte followed by encrypted 6-byte records,
 * each holding a serial number and NrSzczeliny, for up to nine endpoints. Decoding decrypts the
 * records and replaces SnList's contents with EndPointToRead objects.
 */
using System;
using System.Collections.Generic;
using Apt.Utils.Conversion;
using AT.Communication.Protocols.CerisDongle.Data;

namespace AT.Communication.Protocols.CerisDongle.Commands.Commands
{
  public class SendEndPointsToRead : CommandBase
  {
    public SendEndPointsToRead()
    {
      SnList = new List<EndPointToRead>();
    }

    public SendEndPointsToRead(byte[] encodedData)
    {
      SnList = new List<EndPointToRead>();
      Decode(encodedData);
    }

    public SendEndPointsToRead(List<EndPointToRead> snList)
    {
      SnList = snList;
      Encode();
    }

    public override string Command
    {
      get { return "SR"; }
    }

    public List<EndPointToRead> SnList { get; }

    private byte[] _dataWithoutEncryption;
    public override byte[] DataWithoutEncryption
    {
      get { return _dataWithoutEncryption; }
    }

    protected override void OnDecode(byte[] encodedData)
    {
      if (encodedData == null)
      {
        throw new ArgumentNullException("encodedData");
      }
      // The length byte must equal exactly the number of bytes after it.
      if (encodedData.Length < 1
        || encodedData.Length - 1 != encodedData[0])
      {
        throw new ArgumentOutOfRangeException("encodedData");
      }
      int snCount = encodedData[0] / 6;

      _dataWithoutEncryption = new byte[encodedData.Length];
      _dataWithoutEncryption[0] = encodedData[0];
      Array.Copy(Encryption.Decrypt(encodedData.GetSubArray(1, encodedData.Length - 1)), 0, _dataWithoutEncryption, 1, _dataWithoutEncryption.Length - 1);

      SnList.Clear();
      for (int i = 0; i < snCount; i++)
      {
        // Offset + 1 skips the length byte, and the modulo removes the radio number prefix, so
        // 490012345 reads as 12345.
        SnList.Add(new EndPointToRead(_dataWithoutEncryption.ToUInt32(i * 6 + 1, false) % 490000000, _dataWithoutEncryption.ToUInt16(i * 6 + 5, false)));
      }
    }

    const int RadioNumberPrefix = 490000000;
    protected override byte[] OnEncode()
    {
      // At most nine records are sent, so the length byte is at most 54 and the payload at most 55
      // bytes. A null SnList gives a single zero byte.
      int counter = SnList?.Count >= 9 ? 9 : (SnList?.Count ?? 0);
      var snFrame = new byte[counter * 6];
      var encodedData = new byte[snFrame.Length + 1];
      encodedData[0] = (byte)snFrame.Length;

      // Each record holds the serial number at i * 6, with 490000000 added when it is below that
      // value, and NrSzczeliny at i * 6 + 4.
      for (int i = 0; i < counter; i++)
      {
        (SnList[i].Sn < RadioNumberPrefix ? SnList[i].Sn + RadioNumberPrefix : SnList[i].Sn).GetBytes(false, snFrame, i * 6);
        SnList[i].NrSzczeliny.GetBytes(false, snFrame, 4 + i * 6);
      }

      _dataWithoutEncryption = new byte[encodedData.Length];
      _dataWithoutEncryption[0] = encodedData[0];
      Array.Copy(snFrame, 0, _dataWithoutEncryption, 1, snFrame.Length);
      // Only the records are encrypted; byte 0 stays a plain length.
      Array.Copy(Encryption.Encrypt(snFrame), 0, encodedData, 1, snFrame.Length);
      return encodedData;
    }
  }
}
