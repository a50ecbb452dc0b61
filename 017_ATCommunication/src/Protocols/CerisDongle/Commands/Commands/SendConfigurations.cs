/*
 * Builds and parses the "SK" command: one plain length byte followed by 15-byte per-endpoint
 * configuration records. Encoding writes at most three records from SnList, scaling fractional
 * fields to integers, and encrypts the records. Decoding decrypts them and replaces SnList's
 * contents with rebuilt EndPointData objects.
 */
using System;
using System.Collections.Generic;
using Apt.Utils.Conversion;
using AT.Communication.Protocols.CerisDongle.Data;

namespace AT.Communication.Protocols.CerisDongle.Commands.Commands
{
  public class SendConfigurations : CommandBase
  {
    /// <summary>
    /// Size of one endpoint record in bytes.
    /// </summary>
    private const int SnFrmSize = 15;

    public SendConfigurations()
    {
      SnList = new List<EndPointData>();
    }

    public SendConfigurations(byte[] encodedData)
    {
      SnList = new List<EndPointData>();
      Decode(encodedData);
    }

    public SendConfigurations(List<EndPointData> snList)
    {
      SnList = snList;
      Encode();
    }

    public override string Command
    {
      get { return "SK"; }
    }

    public List<EndPointData> SnList { get; }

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
      // The length byte may not exceed the number of bytes after it. Extra trailing bytes are
      // allowed, and a length that is not a multiple of 15 drops the partial record.
      if (encodedData.Length == 0 || encodedData.Length - 1 < encodedData[0])
      {
        throw new ArgumentOutOfRangeException("encodedData");
      }
      int snCount = encodedData[0] / SnFrmSize;

      _dataWithoutEncryption = new byte[encodedData.Length];
      _dataWithoutEncryption[0] = encodedData[0];
      Array.Copy(Encryption.Decrypt(encodedData.GetSubArray(1, encodedData.Length - 1)), 0, _dataWithoutEncryption, 1, encodedData.Length - 1);

      SnList.Clear();
      for (int i = 0; i < snCount; i++)
      {
        // Offsets are one higher than in OnEncode because of the length byte. The modulo strips
        // the radio number prefix, so 490012345 becomes 12345.
        var configuration = new EndPointData(_dataWithoutEncryption.ToUInt32(i * SnFrmSize + 1) % 490000000, _dataWithoutEncryption.ToUInt16(i * SnFrmSize + 5));
        configuration.Kc = _dataWithoutEncryption.ToUInt16(i * SnFrmSize + 7, false) / 10000.0;
        configuration.Kq = _dataWithoutEncryption.ToUInt16(i * SnFrmSize + 9, false);
        configuration.N = _dataWithoutEncryption[11 + (i * SnFrmSize)] / 100.0;
        configuration.Rm = _dataWithoutEncryption[12 + (i * SnFrmSize)] / 100.0;
        configuration.Aths = _dataWithoutEncryption[13 + (i * SnFrmSize)] / 100.0;
        // Ac is stored as its excess over 1 in hundredths; for example, byte 25 gives 1.25.
        configuration.Ac = _dataWithoutEncryption[14 + (i * SnFrmSize)] / 100.0 + 1;

        // The flags byte is the last byte of the record, at 15 + i * 15.
        byte flags = _dataWithoutEncryption[SnFrmSize + i * SnFrmSize];
        configuration.AlarmPlomby = (flags & 0b00000001) > 0;
        configuration.AlarmRadiatora = (flags & 0b00000010) > 0;
        configuration.AlarmAkcelerometru = (flags & 0b00010000) > 0;
        configuration.AlarmBaterii = (flags & 0b00001000) > 0;
        configuration.AlarmAkcelerometruDet = (flags & 0b00000100) > 0;
        SnList.Add(configuration);
      }
    }

    const int RadioNumberPrefix = 490000000;
    protected override byte[] OnEncode()
    {
      // Records beyond the third are not sent. A null SnList encodes as a single length byte of 0.
      int counter = SnList?.Count >= 3 ? 3 : (SnList?.Count ?? 0);
      var snFrame = new byte[counter * SnFrmSize];
      var encodedData = new byte[snFrame.Length + 1];
      encodedData[0] = (byte)snFrame.Length;

      // Serial numbers below 490000000 get that prefix added, so 12345 is sent as 490012345.
      for (int i = 0; i < counter; i++)
      {
        (SnList[i].Sn < RadioNumberPrefix ? SnList[i].Sn + RadioNumberPrefix : SnList[i].Sn).GetBytes(false, snFrame, i * SnFrmSize);
        SnList[i].NrSzczeliny.GetBytes(false, snFrame, 4 + i * SnFrmSize);
        ((ushort)((decimal)SnList[i].Kc * 10000)).GetBytes(false, snFrame, 6 + i * SnFrmSize);
        SnList[i].Kq.GetBytes(false, snFrame, 8 + i * SnFrmSize);
        // Scaled values go through decimal, so N 0.29 becomes exactly 29. N of 2.56 or more, or Kc
        // of 6.5536 or more, overflows the target type and throws OverflowException.
        snFrame[10 + i * SnFrmSize] = (byte)((decimal)SnList[i].N * 100);
        snFrame[11 + i * SnFrmSize] = (byte)((decimal)SnList[i].Rm * 100);
        snFrame[12 + i * SnFrmSize] = (byte)((decimal)SnList[i].Aths * 100);
        snFrame[13 + i * SnFrmSize] = (byte)(((decimal)SnList[i].Ac - 1) * 100);
        snFrame[14 + i * SnFrmSize] = (byte)((SnList[i].AlarmPlomby ? 0b00000001 : 0b00000000) | (SnList[i].AlarmRadiatora ? 0b00000010 : 0b00000000)
          | (SnList[i].AlarmAkcelerometru ? 0b00010000 : 0b00000000) | (SnList[i].AlarmBaterii ? 0b00001000 : 0b00000000) | (SnList[i].AlarmAkcelerometruDet ? 0b00000100 : 0b00000000));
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
