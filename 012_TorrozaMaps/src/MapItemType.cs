/*
 * Three item kinds, numbered 0 for Building to 2 for Local.
 */
namespace Torroza.Maps
{
    public enum MapItemType
    {
        Building,
        Staircase,
        Local
    }
}
