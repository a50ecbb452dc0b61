/*
 * Transmission power levels low, normal and high, plus an out-of-range marker.
 */
namespace AT.Enums
{
    public enum TransmissionPowerTypes
    {
        Low,
        Normal,
        High,
        OutOfRange
    }
}
