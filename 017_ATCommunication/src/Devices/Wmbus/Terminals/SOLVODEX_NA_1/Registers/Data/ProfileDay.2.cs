/*
 * Pairs a ProfileHour value with a byte day number.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public class ProfileDay
    {
        public ProfileHour Hour { get; set; }
        public byte Day { get; set; }
    }
}
