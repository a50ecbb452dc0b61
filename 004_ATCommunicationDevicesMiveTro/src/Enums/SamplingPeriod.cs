/*
 * The period is 125 ms × (code + 1), so code 0x03 gives 500 ms.
 */
namespace AT.Communication.Devices.MiveTro.Enums
{
    public enum SamplingPeriod : byte { Period125Ms = 0x00, Period250Ms = 0x01, Period375Ms = 0x02, Period500Ms = 0x03 };
}
