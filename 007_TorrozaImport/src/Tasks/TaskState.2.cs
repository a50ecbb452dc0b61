/*
 * Three task result states: errors, warnings or successful completion.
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
