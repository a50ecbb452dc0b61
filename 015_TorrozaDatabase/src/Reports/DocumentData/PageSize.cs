/*
 * Report page sizes. The numbers are not in size order (A10 sits between A1 and A2) and they skip
 * from 9 to 16 and from 25 to 32, so map by name.
 */
namespace Torroza.Database.Reports.DocumentData
{
    public enum PageSize
    {
        A0 = 0,
        A1 = 1,
        A10 = 2,
        A2 = 3,
        A3 = 4,
        A4 = 5,
        A5 = 6,
        A6 = 7,
        A7 = 8,
        A8 = 9,
        A9 = 16,
        B0 = 17,
        B1 = 18,
        B10 = 19,
        B2 = 20,
        B3 = 21,
        B4 = 22,
        B5 = 23,
        B6 = 24,
        B7 = 25,
        B8 = 32,
        B9 = 33,
        LEGAL = 34,
        LETTER = 35,
        NOTE = 36,
        POSTCARD = 37,
        SMALL_PAPERBACK = 38,
        TABLOID = 39
    }
}
