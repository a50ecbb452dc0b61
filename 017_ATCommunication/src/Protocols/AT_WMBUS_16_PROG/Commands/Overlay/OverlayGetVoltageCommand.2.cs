/*
 * Turns a two-byte reply into a voltage, and a current derived from it, scaled by the Vcc given at
 * construction; the request itself has no payload.
 */
using System;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Overlay
{
  public class OverlayGetVoltageCommand : CommandDataBase
  {
    public OverlayGetVoltageCommand(double vcc)
    {
      Vcc = vcc;
    }

    public double Vcc { get; private set; }
    public double? Voltage { get; private set; }
    public double? Curent { get; private set; }
    public override CommandTypes Type
    {
      get { return CommandTypes.OverlayGetVoltage; }
    }

    protected override void DecodeCommandData(byte[] commandData)
    {
    }

    protected override byte[] EncodeCommandData()
    {
      return new byte[0];
    }

    public override void DecodeRecivedData(byte[] data)
    {
      if (data == null)
      {
        throw new ArgumentNullException("data");
      }
      if (data.Length != 2)
      {
        throw new ArgumentOutOfRangeException("data");
      }

      // Reverses the caller's buffer in place so BitConverter, which reads host order on a
      // little-endian machine, takes byte 0 as the high byte.
      Array.Reverse(data);
      UInt16 adc = BitConverter.ToUInt16(data, 0);
      // Example: bytes 08 00 give adc 2048; with Vcc 3.3 that is 2048 * 3.3 / 4096 = 1.65, and
      // Curent = 1.65 * 5 / 33 = 0.25.
      Voltage = adc * Vcc / 0x1000;
      Curent = Voltage * 5 /33;
    }
  }
}
