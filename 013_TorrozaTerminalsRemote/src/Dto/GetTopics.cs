/*
 * Query type that carries no parameters at all.
 */
namespace Torroza.Terminals.Remote.Dto
{
    public class GetTopics
    {
    }
}
