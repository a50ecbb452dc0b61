/*
 * Gives names to numeric Win32 error codes so a returned error number can be compared by name.
 */
namespace ATCompactLib.Serial
{
  /// <summary>
  /// Typical APIErrors.
  /// </summary>
#pragma warning disable 1591
  public enum APIErrors
  {
    ERROR_FILE_NOT_FOUND = 2,
    ERROR_INVALID_NAME = 123,
    ERROR_ACCESS_DENIED = 5,
    ERROR_INVALID_HANDLE = 6,
    ERROR_IO_PENDING = 997,
  }
#pragma warning restore 1591      
}
