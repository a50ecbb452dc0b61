using System;
namespace ATCompactLib.Serial
{
  /// <summary>
  /// CommEventFlags from device control block (DCB)
  /// </summary>
#pragma warning disable 1591
  [Flags]
  public enum CommEventFlags : uint
  {
    /// <summary>
    /// NONE is zero, so HasFlag(NONE) is always true.
    /// </summary>
    NONE     = 0x0000,
    RXCHAR   = 0x0001, // Any Character received
    RXFLAG   = 0x0002, // Received certain character
    TXEMPTY  = 0x0004, // Transmitt Queue Empty
    CTS      = 0x0008, // CTS changed state
    DSR      = 0x0010, // DSR changed state
    RLSD     = 0x0020, // RLSD changed state
    BREAK    = 0x0040, // BREAK received
    ERR      = 0x0080, // Line status error occurred
    RING     = 0x0100, // Ring signal detected
    PERR     = 0x0200, // Printer error occured
    RX80FULL = 0x0400, // Receive buffer is 80 percent full
    EVENT1   = 0x0800, // Provider specific event 1
    EVENT2   = 0x1000, // Provider specific event 2
    POWER    = 0x2000, // Power status changed
    /// <summary>
    /// ALL is 0x1FF and covers RXCHAR through RING only. A mask built from ALL never reports PERR,
    /// RX80FULL, EVENT1, EVENT2 or POWER.
    /// </summary>
    ALL      = 0x01  | // RXCHAR   Any Character received
               0x02  | // RXFLAG   Received certain character
               0x04  | // TXEMPTY  Transmitt Queue Empty
               0x08  | // CTS      change
               0x10  | // DSR      change
               0x20  | // RLSD     change
               0x40  | // BREAK    received
               0x80  | // ERR      Line status error occurred
              0x100  , // RING     Ring signal detected
  }
#pragma warning restore 1591
}
