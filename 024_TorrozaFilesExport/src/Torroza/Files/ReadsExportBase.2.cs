/*
 * Declares an empty abstract base type that adds no members.
 */
namespace Torroza.Files
{
    public abstract class ReadsExportBase
    {
    }
}
