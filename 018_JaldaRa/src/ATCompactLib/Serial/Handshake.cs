namespace ATCompactLib.Serial
{
  /// <summary>
  /// Handshake <see cref="Port.Handshake"/>
  /// </summary>
#pragma warning disable 1591
  public enum Handshake
  {
    /// <summary>
    /// Selects a single flow-control scheme. The values are exclusive, not combinable.
    /// </summary>
    none = 0,
    XonXoff = 1,
    CtsRts = 2,
    DsrDtr = 3
  }
#pragma warning restore 1591
}
