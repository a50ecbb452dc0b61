/*
 * Usage calculation errors, raised when either the first read or the last read is missing.
 */
namespace Torroza.Database.Usage
{
    public enum UsageErrorType
    {
        NoFirstRead = 1,
        NoLastRead = 2
    }
}
