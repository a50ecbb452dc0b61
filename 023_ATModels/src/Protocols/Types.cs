/*
 * Protocol identifiers coded 1 to 7; zero, the default, is unnamed.
 */
namespace AT.Models.Protocols
{
  public enum Types
  {
    Gprs2Uart = 0x1,
    Gprts2Uart3Gth = 0x2,
    Net0 = 0x3,
    St1 = 0x4,
    AtElvefenGsm01 = 0x5,
    AptGsmUt01 = 0x6,
    AptVerti2 = 0x7,
  }
}
