/*
 * Meter kinds numbered 1 to 5, so default(MeterSets), zero, is unnamed.
 */
namespace AT.Models.Devices
{
  public enum MeterSets
  {
    HeatMeter = 1,
    GasMeter = 2,
    WaterMeter = 3,
    ElectricityMeter = 4,
    HeatCostAllocator = 5
  }
}
