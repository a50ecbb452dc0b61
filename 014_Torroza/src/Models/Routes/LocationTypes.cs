/*
 * Lists where a meter sits, with explicit values and Unknown as zero, the default.
 */
namespace Torroza.Models.Routes
{
    public enum LocationTypes
    {
        Unknown = 0,
        Kitchen = 1,
        Bathroom = 2,
        Staircase = 3,
        Basement = 4,
        Other = 5,
        Toilet = 6,
        Well = 7
    }
}
