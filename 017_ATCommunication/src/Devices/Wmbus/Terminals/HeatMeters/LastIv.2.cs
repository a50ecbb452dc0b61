/*
 * Seventeen even codes from 0x00 to 0x20, stepping by two; NoInterruptPending is 0x00, names end
 * in Bor up to 0x0A, Por from 0x0C to 0x14, Puc from 0x16.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.HeatMeters
{
    public enum LastIv
    {
        NoInterruptPending = 0x00,
        BrownoutBor = 0x02,
        RstNmiBor = 0x04,
        PmmswBor = 0x06,
        WakeupFromLpMx5Bor = 0x08,
        SecurityViolationBor = 0x0A,
        SvslPor = 0x0C,
        SvshPor = 0x0E,
        SvmlOvpPor = 0x10,
        SvmhOvpPor = 0x12,
        PmmswPor = 0x14,
        WdtTimeOutPuc = 0x16,
        WdtPasswordViolationPuc = 0x18,
        FlashPasswordViolationPuc = 0x1A,
        PllUnlockPuc = 0x1C,
        PerfPeripheralConfigurationAreaFetchPuc = 0x1E,
        PmmPasswordViolationPuc = 0x20
    }
}
