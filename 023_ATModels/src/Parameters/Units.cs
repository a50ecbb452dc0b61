/*
 * Measurement units for parameter values, numbered from 1; the numbers 15 and 16 are unused.
 */
namespace AT.Models.Parameters
{
  public enum Units
  {
    /// <summary>
    /// No member is 0, so default(Units) is unnamed, and IParameter keeps Unit as a nullable.
    /// </summary>
    Ah = 1,

    J = 2,
    JperH = 3,
    Wh = 4,
    W = 5,

    L = 6,
    M3 = 7,

    LperH = 8,
    M3perH = 9,
    LperMin = 10,
    LperS = 11,

    TempC = 12,

    g = 13,
    gperH = 14,

    V = 17,
    dBm = 18,
    bytes = 19,

    HZ=20,
    CubicMetersPerMinute = 21,
    HourVolume = 22,
    KilogramPower = 23,
    MassWeight = 24,
    MillilitreVolume = 25,
    MinutesVolume = 26,
    QuantityFlowRate = 27,
    VOLUME_NORM = 28,
    Volume = 29,
    A = 30,
    Kelvin = 31,
    // units of the APT_ELF2_1 heat meter
    EnergyGj = 32,
    EnergykCal = 33,
    EnergykW = 34,
  }
}
