/*
 * SI prefixes whose underlying value is the base-ten exponent, so Kilo = 3 means a factor of 10^3.
 */
namespace AT.Models.Parameters
{
  public enum SiPrefixes
  {
    NoPrefix = 0,
    Yotta = 24,
    Zetta = 21,
    Exa = 18,
    Peta = 15,
    Tera = 12,
    Giga = 9,
    Mega = 6,
    Kilo = 3,
    Hecto = 2,
    Deca = 1,

    /// <summary>
    /// Negative values are submultiples, so Mili = -3 means a factor of 0.001.
    /// </summary>
    Deci = -1,
    Centi = -2,
    Mili = -3,
    Micro = -6,
    Nano = -9,
    Pico = -12,
    Femto = -15,
    Atto = -18,
    Zepto = -21,
    Yocto = -24,
  }
}
