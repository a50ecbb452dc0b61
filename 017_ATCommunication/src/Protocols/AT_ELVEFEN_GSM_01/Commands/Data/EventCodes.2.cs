/*
 * 16-bit event codes where each member is its own bit, so one status word can hold several, e.g.
 * EnclosureOpenEvent | LowBatteryState = 0x0009. The enum has no Flags attribute, so ToString of
 * such a combination prints the number, and bit 0x0040 has no member.
 */
namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Data
{
    public enum EventCodes : ushort
    {
        EnclosureOpenEvent = 0x0001,
        WaterFloodSensorEvent = 0x0002,
        SampleBufferOverflowEvent = 0x0004,
        LowBatteryState = 0x0008,
        LowGsmRssiLevel = 0x0010,
        GsmPowerFailure = 0x0020,
        OscillatorFail = 0x0080,
        StackOverflow = 0x0100,
        AddressError = 0x0200,
        ResetMclr = 0x0400,
        ResetWatchdog = 0x0800,
        ResetBor = 0x1000,
        ResetCm = 0x2000,
        ResetTrapr = 0x4000,
        ResetIopuwr = 0x8000
    }
}
