/*
 * Day codes with Monday as 1 through Sunday as 7, and zero meaning all days.
 */
namespace AT.Communication.Protocols.Wmbus.Parameters.Data
{
    public enum WmbusDayOfWeek
    {
        AllTheDays = 0,
        Monday = 1,
        Tuesday = 2,
        Wednesday = 3,
        Thursday = 4,
        Friday = 5,
        Saturday = 6,
        Sunday = 7
    }
}
