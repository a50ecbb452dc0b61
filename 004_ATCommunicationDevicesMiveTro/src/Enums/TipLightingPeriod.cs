/*
 * Int codes 0 and 1 for the USeconds5 and USeconds10 periods.
 */
namespace AT.Communication.Devices.MiveTro.Enums
{
    public enum TipLightingPeriod: int { USeconds5 = 0x00, USeconds10 = 0x01 };
}
