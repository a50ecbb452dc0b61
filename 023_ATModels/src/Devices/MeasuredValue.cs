/*
 * Kinds of measured value, coded 1 to 5, so zero has no name.
 */
namespace AT.Models.Devices
{
  public enum MeasuredValue
  {
    ColdWaterVolume = 0x1,
    HotWaterVolume = 0x2,
    GasVolume = 0x3,
    HeatEnergyConsumption = 0x4,
    HeatEnergyCosts = 0x5
  }
}
