/*
 * Named report colours. The values skip from 9 to 16, so they must not be treated as a contiguous
 * range.
 */
namespace Torroza.Database.Reports.DocumentData
{
    public enum Color
    {
        BLACK = 1,
        BLUE = 2,
        CYAN = 3,
        DARK_GRAY = 4,
        GRAY = 5,
        GREEN = 6,
        LIGHT_GRAY = 7,
        MAGENTA = 8,
        ORANGE = 9,
        PINK = 16,
        RED = 17,
        WHITE = 18,
        YELLOW = 19,
        VERYLIGHT_GRAY = 20
    }
}
