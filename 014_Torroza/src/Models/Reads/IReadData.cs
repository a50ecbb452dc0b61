using Torroza.Models.Routes;

namespace Torroza.Models.Reads
{
    /// <summary>
    /// Base of all read values; Read points back to the owning read.
    /// </summary>
    public interface IReadData
    {
        IRead Read { get; set; }
    }
}
