using System;
namespace ATCompactLib.Serial
{
  /// <summary>
  /// CommErrorFlags from device control block (DCB)
  /// </summary>
#pragma warning disable 1591
  [Flags]
  public enum CommErrorFlags : uint
  {
    /// <summary>
    /// Several bits may be set at once. Test them with bitwise AND, not equality.
    /// </summary>
    RXOVER    = 0x0001,
    OVERRUN   = 0x0002,
    RXPARITY  = 0x0004,
    FRAME     = 0x0008, //Framing Error
    BREAK     = 0x0010,
    TXFULL    = 0x0100,
    PTO       = 0x0200,
    IOE       = 0x0400, //IO Device Error
    DNS       = 0x0800,
    OOP       = 0x1000,
    MODE      = 0x8000
  }
#pragma warning restore 1591
}
