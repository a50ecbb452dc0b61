/*
 * Read progress states a route node can report to callers.
 */
namespace Torroza.Terminals.WindowsMobile.Database.Models
{
    public enum NodeStates
    {
        NotRead,
        PartialRead,
        Read,
        ErrorRead
    }
}
