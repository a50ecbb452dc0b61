/*
 * Anything that exposes a read-only name.
 */
namespace Torroza.Terminals.Remote.Im4Models.Interfaces
{
    public interface IDescription
    {
        string Name { get; }
    }
}
