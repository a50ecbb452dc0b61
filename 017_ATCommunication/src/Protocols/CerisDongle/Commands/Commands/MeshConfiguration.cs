/*
 * Builds and parses the 28-byte "CM" mesh configuration command. Encoding packs Sleep, three fixed
 * header bytes, the serial number and the Data.MeshConfiguration fields into fixed offsets,
 * several sharing bit fields. The ping time is stored as BCD and T as a 32-bit time stamp. Bytes 4
 * to 27 are then encrypted while bytes 0 to 3 stay plain. Decoding decrypts the same range and
 * reads the fields back from the plain-text copy kept in _dataWithoutEncryption.
 */
using System;
using Apt.Utils.Conversion;
using AT.Communication.Protocols.CerisDongle.Data;

namespace AT.Communication.Protocols.CerisDongle.Commands.Commands
{
  public class MeshConfiguration : CommandBase
  {
    public MeshConfiguration()
    {
    }

    public MeshConfiguration(byte[] encodedData)
    {
      Decode(encodedData);
    }

    public MeshConfiguration(Data.MeshConfiguration configuration, byte sleep, uint sn)
    {
      Configuration = configuration;
      Sleep = sleep;
      Sn = sn;
      Encode();
    }

    public Data.MeshConfiguration Configuration { get; private set; }
    public byte Sleep { get; private set; }
    public uint Sn { get; private set; }

    public override string Command
    {
      get { return "CM"; }
    }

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
      if (encodedData.Length < 28)
      {
        throw new ArgumentOutOfRangeException("encodedData");
      }
      Sleep = encodedData[0];

      if (_dataWithoutEncryption == null)
      {
        _dataWithoutEncryption = new byte[encodedData.Length];
      }
      Array.Copy(encodedData, 0, _dataWithoutEncryption, 0, 4);
      Array.Copy(Encryption.Decrypt(encodedData.GetSubArray(4, encodedData.Length - 4)), 0, _dataWithoutEncryption, 4, encodedData.Length - 4);

      // The serial number occupies bytes 4 to 7, the first encrypted bytes.
      Sn = _dataWithoutEncryption.ToUInt32(4, false);
      Configuration = new Data.MeshConfiguration();
      ushort ACS_ANS = _dataWithoutEncryption.ToUInt16(8, false);
      // Acs is the top two bits and Ans the low 14 bits of one 16-bit value; for example, 0x8064
      // gives Acs 2 and Ans 100.
      Configuration.Acs = (byte)(ACS_ANS >> 14);
      Configuration.Ans = (ushort)(ACS_ANS & 0b0011111111111111);
      Configuration.Nas = _dataWithoutEncryption[12];
      Configuration.Nns = _dataWithoutEncryption.ToUInt16(13, false);
      Configuration.OapIpeJp = _dataWithoutEncryption.ToUInt16(15, false);
      Configuration.Ls = (byte)((_dataWithoutEncryption[17] >> 3) & 0b00000011);
      Configuration.Mle = (byte)(_dataWithoutEncryption[17] & 0b00000011);
      ushort LZW_GPZ_MPZ = _dataWithoutEncryption.ToUInt16(18, false);
      Configuration.Lzw = (byte)(LZW_GPZ_MPZ >> 12);
      Configuration.Gpz = (byte)((LZW_GPZ_MPZ >> (12 - 5)) & 0b00011111);
      Configuration.Mpz = (byte)(LZW_GPZ_MPZ & 0b00111111);
      Configuration.Rwo = _dataWithoutEncryption[19];
      // Ping is stored only to the hour, as the BCD year offset from 2000, month, day and hour, so
      // minutes and seconds decode as zero.
      Configuration.Ping = new DateTime(2000 + Bcd.ToInt8(_dataWithoutEncryption[20]), Bcd.ToInt8(_dataWithoutEncryption[21]), Bcd.ToInt8(_dataWithoutEncryption[22]), Bcd.ToInt8(_dataWithoutEncryption[23]), 0, 0);

      uint timeStamp = _dataWithoutEncryption.ToUInt32(24, false);
      Configuration.T = timeStamp.DecodeTimeStamp();
    }

    protected override byte[] OnEncode()
    {
      if (Configuration == null)
      {
        throw new InvalidOperationException("No configuration.");
      }

      var encodedData = new byte[28];
      encodedData[0] = Sleep;
      // Bytes 1 to 3 are fixed values written on every encode, and decoding does not check them;
      // bytes 10 and 11 are left zero.
      encodedData[1] = 25;
      encodedData[2] = 0xFF;
      encodedData[3] = 21;
      Sn.GetBytes(false, encodedData, 4);
      ((ushort)((Configuration.Acs << 14) | (Configuration.Ans & 0b0011111111111111))).GetBytes(false, encodedData, 8);
      encodedData[12] = Configuration.Nas;
      Configuration.Nns.GetBytes(false, encodedData, 13);
      Configuration.OapIpeJp.GetBytes(false, encodedData, 15);
      encodedData[17] = (byte)(((Configuration.Ls << 3) | Configuration.Mle) & 0b00111111);
      ((ushort)((Configuration.Lzw << 12) | ((Configuration.Gpz & 0b00011111) << (12 - 5)) | (Configuration.Mpz & 0b00111111))).GetBytes(false, encodedData, 18);
      encodedData[19] = Configuration.Rwo;
      // The year is written as its offset from 2000, so 2023 becomes BCD 0x23.
      encodedData[20] = Bcd.GetByte(Configuration.Ping.Year % 2000);
      encodedData[21] = Bcd.GetByte(Configuration.Ping.Month);
      encodedData[22] = Bcd.GetByte(Configuration.Ping.Day);
      encodedData[23] = Bcd.GetByte(Configuration.Ping.Hour);
      uint timeStamp = Configuration.T.GetTimeStamp();
      timeStamp.GetBytes(false, encodedData, 24);

      if(_dataWithoutEncryption == null)
      {
        _dataWithoutEncryption = new byte[encodedData.Length];
      }
      // Saved before encryption, so DataWithoutEncryption shows the full plain 28-byte frame.
      Array.Copy(encodedData, 0, _dataWithoutEncryption, 0, encodedData.Length);

      // Bytes 0 to 3 stay plain; the remaining 24 bytes are encrypted and written back in place.
      Array.Copy(Encryption.Encrypt(encodedData.GetSubArray(4, encodedData.Length - 4)), 0, encodedData, 4, encodedData.Length - 4);

      return encodedData;
    }
  }
}
