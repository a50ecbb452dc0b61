namespace Torroza.Models.Reads
{
    /// <summary>
    /// Values start at 1, so default(HeatMeterReadTypes) is 0 and matches no member.
    /// </summary>
    public enum HeatMeterReadTypes
    {
        HeatMeasurement = 0x1,
        CoolingMeasurement = 0x2
    }
}
