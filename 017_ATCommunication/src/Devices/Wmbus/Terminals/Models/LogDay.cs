/*
 * Day of month for logging; when LastMonthDay is set, ToString ignores DayOfMonth.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.Models
{
    public class LogDay
    {
        public byte? DayOfMonth { get; set; }
        public bool LastMonthDay { get; set; }

        public override string ToString()
        {
            return string.Format("day: {0}", LastMonthDay ? "last day of month" : DayOfMonth.ToString());
        }
    }
}
