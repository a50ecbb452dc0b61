/*
 * Int-backed frame type codes 0xB1, 0xB2 and 0xA1; each fits in a byte.
 */
namespace AT.Communication.Devices.MiveTro.Enums
{
    public enum FrameType : int { ConfigurationFromDevice = 0xB1, Factory = 0xB2, ConfigurationToDevice = 0xA1 };
}
