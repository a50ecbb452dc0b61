/*
 * Byte codes 0x01–0x0C, one per device work mode. No member has code 0x00, so a zero byte casts to
 * an unnamed value.
 */
namespace AT.Communication.Devices.MiveTro.Enums
{
    public enum WorkMode : byte
    {
        TestMode = 0x01,
        VerificationMode = 0x02,
        ServiceMode = 0x03,
        SleepingMode = 0x04,
        ConfigurationMode = 0x05,
        ControlMode = 0x06,
        WarehouseMode = 0x07,
        TransportMode = 0x08,
        WaitingMode = 0x09,
        NormalMode = 0x0A,
        BootloaderMode = 0x0B,
        PauseMode = 0x0C,
    }
}
