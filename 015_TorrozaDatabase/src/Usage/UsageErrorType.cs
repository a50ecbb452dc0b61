/*
 * Usage error kinds for a missing first or last read, numbered 1 and 2.
 */
namespace Torroza.Database.Usage
{
    public enum UsageErrorType
    {
        NoFirstRead = 1,
        NoLastRead = 2,
    }
}
