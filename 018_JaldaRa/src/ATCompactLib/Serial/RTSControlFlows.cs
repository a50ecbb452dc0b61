namespace ATCompactLib.Serial
{
  /// <summary>
  /// RTS ControlFlows <see cref="Port.RTSControl"/>
  /// </summary>
#pragma warning disable 1591
  public enum RTSControlFlows
  {
    /// <summary>
    /// toggle (3) exists only for RTS. DTRControlFlows stops at handshake.
    /// </summary>
    disable = 0x0,
    enable = 0x1,
    handshake = 0x2,
    toggle = 0x3
  }
#pragma warning restore 1591
}
