/*
 * Names the stages of a progress report, numbered 1 to 3.
 */
namespace Torroza.Database.Local
{
    public enum ProgressStep
    {
        BuildingModel = 1,
        WritingData,
        DeletingData,
    }
}
