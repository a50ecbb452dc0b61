/*
 * Empty abstract base offering only a protected parameterless constructor.
 */
namespace Torroza.Files
{
    public abstract class ReadsExportBase
    {
        protected ReadsExportBase()
        {
        }
    }
}
