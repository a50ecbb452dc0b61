/*
 * Lists the three outcomes of an import task: errors, warnings or success.
 */
namespace Torroza.Import.Tasks
{
    public enum TaskState
    {
        Errors,
        Warnings,
        Successful
    }
}
