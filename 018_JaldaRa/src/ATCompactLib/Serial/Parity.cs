namespace ATCompactLib.Serial
{
  /// <summary>
  /// Paritys for serial port communication.
  /// </summary>
#pragma warning disable 1591
  public enum Parity
  {
    /// <summary>
    /// Values 0 to 4 follow the DCB parity order: none, odd, even, mark, space.
    /// </summary>
    none = 0, // No Parity            
    odd = 1, // Odd Parity
    even = 2, // Even Parity
    mark = 3, // Mark Parity
    space = 4  // Space Parity 
  }
#pragma warning restore 1591
}
