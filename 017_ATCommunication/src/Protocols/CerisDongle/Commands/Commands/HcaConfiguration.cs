/*
 * Builds and parses the "CH" command, which carries a Ceris HCA configuration register inside a
 * wM-Bus frame. Encoding serializes the register and wraps it as a ConfigWrite
 * manufacturer-specific parameter after two idle fillers. It then encodes the whole frame and
 * prefixes the Sleep byte. Decoding reverses this: it decrypts, rebuilds the frame and takes the
 * first parameter that decodes as a configuration. In both directions the first four bytes stay in
 * the clear, everything after them is encrypted, and _dataWithoutEncryption keeps the plain-text
 * image.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;
using Apt.Utils.Conversion;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Data;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.WmbusParameters;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;

namespace AT.Communication.Protocols.CerisDongle.Commands.Commands
{
  using Frame = AT.Communication.Protocols.Wmbus.Frame;
  public class HcaConfiguration : CommandBase
  {
    public HcaConfiguration()
    {
    }

    public HcaConfiguration(byte[] encodedData)
    {
      Decode(encodedData);
    }

    public HcaConfiguration(Devices.Wmbus.Terminals.Ceris.Registers.Data.Configuration configuration, byte sleep, uint sn)
    {
      Configuration = configuration;
      Sleep = sleep;
      Sn = sn;
      Encode();
    }

    public Devices.Wmbus.Terminals.Ceris.Registers.Data.Configuration Configuration { get; private set; }
    public byte Sleep { get; private set; }
    public uint Sn { get; private set; }

    public override string Command
    {
      get { return "CH"; }
    }

    /// <summary>
    /// Plain-text copy of the last encoded or decoded payload. It has the same length as the wire
    /// bytes, but bytes 4 onward are unencrypted.
    /// </summary>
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
      // 85 bytes is the smallest payload accepted; shorter input is rejected before any
      // decryption.
      if (encodedData.Length < 85)
      {
        throw new ArgumentOutOfRangeException("encodedData");
      }
      Sleep = encodedData[0];

      if (_dataWithoutEncryption == null)
      {
        _dataWithoutEncryption = new byte[encodedData.Length];
      }
      Array.Copy(encodedData, 0, _dataWithoutEncryption, 0, 4);
      // Bytes 0 to 3 (Sleep plus the first three frame bytes) are copied as they are. The rest is
      // decrypted as one block and written from index 4.
      Array.Copy(Encryption.Decrypt(encodedData.GetSubArray(4, encodedData.Length - 4)), 0, _dataWithoutEncryption, 4, encodedData.Length - 4);

      Sn = _dataWithoutEncryption.ToUInt32(12, false);
      // Index 0 is the Sleep byte, so the wM-Bus frame is parsed from index 1.
      GetConfiguration(_dataWithoutEncryption.GetSubArray(1, _dataWithoutEncryption.Length - 1));
    }

    protected override byte[] OnEncode()
    {
      if (Configuration == null)
      {
        throw new InvalidOperationException("No configuration.");
      }

      byte[] wmbusData = GetWmbusData();
      byte[] result = new byte[wmbusData.Length + 1];
      result[0] = Sleep;
      // The first three wM-Bus bytes follow Sleep unencrypted, so result bytes 0 to 3 are plain;
      // only frame bytes from index 3 onward are encrypted below.
      Array.Copy(wmbusData, 0, result, 1, 3);
      var wmbusDataToEncode = new byte[wmbusData.Length - 3];
      Array.Copy(wmbusData, 3, wmbusDataToEncode, 0, wmbusDataToEncode.Length);
      _dataWithoutEncryption = new byte[result.Length];
      Array.Copy(result, 0, _dataWithoutEncryption, 0, 4);
      Array.Copy(wmbusDataToEncode, 0, _dataWithoutEncryption, 4, wmbusDataToEncode.Length);
      // Exactly wmbusDataToEncode.Length bytes are copied back, so Encrypt must return at least
      // that many.
      Array.Copy(Encryption.Encrypt(wmbusDataToEncode), 0, result, 4, wmbusDataToEncode.Length);

      return result;
    }

    private void GetConfiguration(byte[] data)
    {
      using (var wmBusFrame = new Frame(data, false))
      {
        wmBusFrame.DecodeApplicationData();
        if (wmBusFrame.HasError)
        {
          throw new ArgumentException("WMBus frame has error", wmBusFrame.Exception);
        }

        foreach (Protocols.Wmbus.Parameters.Parameter parameter in wmBusFrame.ApplicationData.Parameters.Parameters)
        {
          using (var configuration = new AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Configuration())
          {
            // The first byte of each parameter's data is skipped before the register is decoded.
            configuration.Decode(parameter.Data.GetSubArray(1, parameter.Data.Length - 1));
            if (!configuration.HasError)
            {
              Configuration = configuration.Value;
              // The first parameter that decodes without error wins. If none does, Configuration
              // keeps its previous value, which is null on a new instance.
              return;
            }
          }
        }
      }
    }

    private byte[] GetWmbusData()
    {
      using (var configuration = new AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Configuration())
      {
        // ToDevice is set on the Configuration instance itself before it is serialized.
        Configuration.ToDevice = true;
        configuration.Encode(Configuration);
        var manufacturerSpecific = new ManufacturerSpecific(Devices.Wmbus.Terminals.Ceris.Enums.OperationCodes.ConfigWrite, configuration.Data);
        var parameterBuffer = new Collection<Protocols.Wmbus.Parameters.Parameter>
        {
          new IdleFiller(),
          new IdleFiller(),
          manufacturerSpecific,
        };

        // The serial number goes into the long application header. The encrypted block count is
        // the parameter length rounded up to 16-byte blocks: ParamLength 40 gives 40 / 16 = 2,
        // plus 1 for the remainder 8, so 3.
        using (var wmBusFrame = new Frame(new Header(0x53, new byte[4], 0x31, 0x01, "APT", false), new LongHeaderApplicationData(CiFieldTypes.CMDToDevice12Bytes_0x5B, Sn.GetBytes(false), 0x08, 0x20, "APT", 0x00, 0x00, new ConfigurationField
        {
          EncryptionMode = EncryptionModes.AesCbcVZmienny,
          NumberOfEncryptedBlocks = (byte)(manufacturerSpecific.ParamLength / 16 + (manufacturerSpecific.ParamLength % 16 > 0 ? 1 : 0)),
        }, new Protocols.Wmbus.Parameters.ParametersCollection(parameterBuffer)), false))
        {
          wmBusFrame.Encode();

          return wmBusFrame.EncodedData;
        }
      }
    }
  }
}
