/*
 * Location categories; Unknown is 0, so default(Location) is Unknown.
 */
namespace AT.Models.Reads
{
  public enum Location
  {
    Unknown = 0,
    Other = 1,
    Kitchen = 2,
    Bathroom = 3,
    Wc = 4,
    Cellar = 5,
    Attic = 6,
    Garage = 7,
    UnderTheStairs = 8,
    Staircase = 9,
    Basement = 10,
    Well = 11,
    Room = 12
  }
}
