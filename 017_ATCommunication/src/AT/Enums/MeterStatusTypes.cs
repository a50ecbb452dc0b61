/*
 * Enumerates meter status conditions, such as low battery, leakage, reverse flow and several reset
 * kinds, numbered from zero.
 */
namespace AT.Enums
{
    public enum MeterStatusTypes
    {
        BatteryLow,
        DetectorsFailure,
        DeviceRemoved,
        Leakage,
        LightExposure,
        LowFlow,
        MaxFlow,
        MagneticFieldExposure,
        ReverseFlow,
        ResetPor,
        ResetExtr,
        ResetBor,
        ResetWdr,
        TooManyWorkDays,
    }
}
