namespace ATCompactLib.Serial
{
  /// <summary>
  /// StopBits for serial port communication.
  /// </summary>
#pragma warning disable 1591
  public enum StopBits
  {
    /// <summary>
    /// Values are codes, not bit counts: two is 2, but onePointFive is 1.
    /// </summary>
    one = 0,         // 1 stop bit   
    onePointFive = 1, // 1.5 stop bit
    two = 2         // 2 stop bit   
  }
#pragma warning restore 1591
}
