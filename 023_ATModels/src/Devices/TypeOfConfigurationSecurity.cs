/*
 * Byte-sized flag set of configuration security options that can be combined with bitwise OR.
 */
namespace AT.Models.Devices
{
  public enum TypeOfConfigurationSecurity : byte
  {
    None = 0,
    Aes256 = 1 << 0,
    PinCode4B = 1 << 1,
    Minimal = PinCode4B,
    Limit = Aes256,
    /// <summary>
    /// Full is 3, the union of Aes256 (1) and PinCode4B (2).
    /// </summary>
    Full = Aes256 | PinCode4B,
    AccessCode = 1 << 2,
    Afe = 1 << 3,
    Application = 1 << 4,
    StaticWrite = 1 << 5,
    EncrytableWrite = 1 << 6,
    Aes128 = 1 << 7
  }
}
