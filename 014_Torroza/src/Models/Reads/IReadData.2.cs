/*
 * Base of every read data item, linking it back to its owning IRead.
 */
namespace Torroza.Models.Reads
{
    public interface IReadData
    {
        IRead Read { get; set; } 
    }
}
