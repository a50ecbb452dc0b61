/*
 * Read data item that carries one IParameter value.
 */
using AT.Models.Parameters;

namespace Torroza.Models.Reads
{
    public interface IReadParameter : IReadData
    {
        IParameter Parameter { get; set; }
    }
}
