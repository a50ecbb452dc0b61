namespace Torroza.Models.Reads
{
    /// <summary>
    /// Values start at 1, so default(ReadTypes) is 0 and matches no member.
    /// </summary>
    public enum ReadTypes
    {
        ManualInkasent = 0x1,
        ManualReciver = 0x2,
        Instant = 0x3,
        Logged = 0x4,
        UnableToRead = 0x5,
    }
}
