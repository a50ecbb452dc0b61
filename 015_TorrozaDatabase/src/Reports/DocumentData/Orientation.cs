/*
 * Page orientation for report elements, either horizontal or vertical.
 */
namespace Torroza.Database.Reports.DocumentData
{
    public enum Orientation
    {
        Horizontal = 1,
        Vertical = 2
    }
}
