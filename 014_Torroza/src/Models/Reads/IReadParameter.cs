using AT.Models.Parameters;

namespace Torroza.Models.Reads
{
    /// <summary>
    /// Read value carrying one generic parameter instead of fixed fields.
    /// </summary>
    public interface IReadParameter : IReadData
    {
        IParameter Parameter { get; set; }
    }
}
