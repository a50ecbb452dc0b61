/*
 * Builds and parses the 16-byte "WR" dongle configuration command, in which the whole block, byte
 * 0 included, is encrypted. Layout: Power, a packed bit-field byte, the network address, BitRate
 * at 3 to 6, Frequency scaled by 1,000,000 at 7 to 10, and PrivateKey at 11 to 12. Bytes 13 to 15
 * are left zero.
 */
using System;
using Apt.Utils.Conversion;
using AT.Communication.Protocols.CerisDongle.Data;

namespace AT.Communication.Protocols.CerisDongle.Commands.Commands
{
  public class WriteDongleConfiguration : CommandBase
  {
    public WriteDongleConfiguration()
    {
    }

    public WriteDongleConfiguration(byte[] encodedData)
    {
      Decode(encodedData);
    }

    public WriteDongleConfiguration(Data.Configuration configuration)
    {
      Configuration = configuration;
      Encode();
    }

    public Data.Configuration Configuration { get; private set; }

    public override string Command
    {
        get { return "WR"; }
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
      if (encodedData.Length < 16)
      {
        throw new ArgumentOutOfRangeException("encodedData");
      }
      // The full input is decrypted, and the decrypted array replaces encodedData for the field
      // reads below.
      encodedData = Encryption.Decrypt(encodedData);
      if (Configuration == null)
      {
        // An existing Configuration object is reused and overwritten field by field.
        Configuration = new Data.Configuration();
      }
      Configuration.Power = encodedData[0];
      // Bit fields are masked but not shifted, so each enum value must equal its bit pattern in
      // place; DataEncoding, for instance, uses values within 0x60.
      Configuration.LoRaFsk = (Modulation)(encodedData[1] & 0b10000000);
      Configuration.DataEncoding = (DataEncoding)(encodedData[1] & 0b01100000);
      Configuration.PaBoostRfo = (PaBoostRfo)(encodedData[1] & 0b00010000);
      Configuration.RfDataEncoding = (RfDataEncoding)(encodedData[1] & 0b00001111);
      Configuration.NetworkAddress = encodedData[2];
      Configuration.BitRate = encodedData.ToUInt32(3, false);
      // Frequency is stored as an integer scaled by 1,000,000; for example, 868950000 decodes as
      // 868.95.
      Configuration.Frequency = (decimal)encodedData.ToUInt32(7, false) / 1000000;
      Configuration.PrivateKey = encodedData.ToUInt16(11, false);
      _dataWithoutEncryption = encodedData;
    }

    protected override byte[] OnEncode()
    {
      if (Configuration == null)
      {
        throw new InvalidOperationException($"{nameof(Configuration)} is null.");
      }
      var encodedData = new byte[16];
      encodedData[0] = Configuration.Power;
      encodedData[1] = (byte)(((byte)Configuration.LoRaFsk & 0b10000000) | ((byte)Configuration.DataEncoding & 0b01100000) | ((byte)Configuration.PaBoostRfo & 0b00010000) | ((byte)Configuration.RfDataEncoding & 0b00001111));
      encodedData[2] = Configuration.NetworkAddress;
      Configuration.BitRate.GetBytes(false, encodedData, 3);
      ((uint)(Configuration.Frequency * 1000000)).GetBytes(false, encodedData, 7);
      // The frequency write above truncates anything finer than 1/1,000,000 and throws
      // OverflowException outside the uint range.
      Configuration.PrivateKey.GetBytes(false, encodedData, 11);
      // A separate plain copy is kept because the encrypted array is what is returned.
      _dataWithoutEncryption = encodedData.Copy(0, encodedData.Length);
      return Encryption.Encrypt(encodedData);
    }
  }
}
