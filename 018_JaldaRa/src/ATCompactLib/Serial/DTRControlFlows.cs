namespace ATCompactLib.Serial
{
  /// <summary>
  /// DTR ControlFlows <see cref="Port.DTRControl"/>
  /// </summary>
#pragma warning disable 1591
  public enum DTRControlFlows
  {
    /// <summary>
    /// Values 0 to 2 follow the DTR control field of the DCB.
    /// </summary>
    disable = 0x0, // This allows other devices to be connected
    enable = 0x1,
    handshake = 0x2
  }
#pragma warning restore 1591
}
